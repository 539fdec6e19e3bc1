using UnityEngine;

//One particle effect of the HUD (the sparkle on the money and gem counters); nothing is drawn here, so
//Play has nothing to run.
public class SingleParticleSysCtrl : MonoBehaviour
{
    /// <summary>
    /// Empty body: every call does nothing and raises no error.
    /// </summary>
    public void Play()
    {
    }
}
