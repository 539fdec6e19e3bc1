using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

//"RRGGBBAA" to a Color
public static class HexColor
{
    public static Color HexToColor(string hex)
    {
        uint c = uint.Parse(hex, NumberStyles.HexNumber);
        return new Color((c >> 24) / 255f, (c >> 16 & 255) / 255f, (c >> 8 & 255) / 255f, (c & 255) / 255f);
    }
}

namespace CommonWorkFlow
{
    //Greys UI graphics with one shared material; setting a graphic's material to null undoes it.
    public static class ImageGrey
    {
        private static Material _greyMaterial;

        private static Material GreyMaterial
        {
            get
            {
                if (_greyMaterial == null)
                    _greyMaterial = new Material(Shader.Find("UI/Grey"));
                return _greyMaterial;
            }
        }

        public static void OnImageGrey(Image image)
        {
            image.material = GreyMaterial;
        }

        public static void OnTextGrey(Text text)
        {
            text.material = GreyMaterial;
        }

        //the shared grey material itself stays grey (callers then drop it); any other material has no grey to undo
        public static void SetMaterial(Material material)
        {
        }
    }

    public static class TimeHelper
    {
        //Unix seconds
        public static long ConvertDateTimeInt(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeSeconds();
        }
    }

    public enum TexturePackPath
    {
        UIMain,
    }

    public static class EnumUtils
    {
        //the Resources folder of a sprite atlas
        public static string GetTexturePackPath(TexturePackPath path)
        {
            return "Textures/" + path;
        }
    }

    //sprites of an atlas, through Resources
    public class PPTextureManage
    {
        private static PPTextureManage _instance;

        public static PPTextureManage getInstance()
        {
            if (_instance == null)
                _instance = new PPTextureManage();
            return _instance;
        }

        public Sprite LoadAtlasSprite(string atlasPath, string spriteName)
        {
            return Resources.Load<Sprite>(atlasPath + "/" + spriteName);
        }
    }
}
