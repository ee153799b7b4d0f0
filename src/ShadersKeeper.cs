/*
 * Finds shaders by name with Shader.Find and caches them in static fields, and swaps a material's
 * shader to an alpha-capable or HSV one. Materials on BiniUber shaders move to a related BiniUber
 * shader whose name is built from their own; others get the cached shader. A failed lookup leaves
 * the cache null, so the next access searches again.
 */
using UnityEngine;


public static class ShadersKeeper
{
   #region Alpha

   static Shader _alphaShader;
   public static Shader AlphaShader
   {
      get
      { 
         if (_alphaShader == null)
         {
            _alphaShader = Shader.Find("Unlit/AlphaSelfIllumWithFade");
         }
         return _alphaShader;
      }
   }


   public static void SetASIWFShader(Material mat)
   {
      if (mat == null) return;
      mat.shader = AlphaShader;
   }


   /// <summary>
   /// Acts only when the material lacks a _Color property. A BiniUber name without RGBA, or whose
   /// RGB+A counterpart is not found, keeps its current shader.
   /// </summary>
   public static void SetAlphaShader(Material mat)
   {
      if (mat == null) return;
      if (!mat.HasProperty("_Color"))
      {
         var shaderName = mat.shader.name;
         if (shaderName.Contains("BiniUber"))
         {
            //change BiniUber/RGBA/T/Color: full opacity to BiniUber/RGB+A/T/Color: full opacity
            if (shaderName.Contains("RGBA"))
            {
               shaderName = shaderName.Replace("RGBA", "RGB+A");
               var newShader = Shader.Find(shaderName);
               if (newShader != null)
               {
                  mat.shader = newShader;
               }
            }
         }
         else
         {
            mat.shader = AlphaShader;
         }
      }
   }

   #endregion

   #region Default

   static Shader _defaultShader;
   public static Shader DefaultShader
   {
      get
      {
         if (_defaultShader == null)
         {
            _defaultShader = Shader.Find("Unlit/Transparent");
         }
         return _defaultShader;
      }
   }

   #endregion

   #region HSV

   static Shader _hsvShader;
   public static Shader HSVShader
   {
      get
      {
         if (_hsvShader == null)
         {
            _hsvShader = Shader.Find("Custom/ModifyHSV");
            // Falls back to a BiniUber HSV shader when the first name can't be found.
            if (_hsvShader == null)
            {
               _hsvShader = Shader.Find("BiniUber/RGBA/T/Color: HSV");
            }
         }
         return _hsvShader;
      }
   }


   /// <summary>
   /// Keeps everything up to and including the last '/' and appends the HSV leaf name. A BiniUber
   /// name with no '/' becomes the leaf name alone, since LastIndexOf returns -1. If no shader
   /// matches, the material keeps its shader.
   /// </summary>
   public static void SetHSVShader(Material mat)
   {
      if (mat == null) return;
      var shaderName = mat.shader.name;
      if (shaderName.Contains("BiniUber"))
      {
         //if it is already a proper shader, just skip repeated requests
         if (shaderName.Contains("Color: HSV")) return;

         //change BiniUber/RGBA/T/Color: full opacity to BiniUber/RGBA/T/Color: HSV
         shaderName = shaderName.Substring(0, shaderName.LastIndexOf('/') + 1) + "Color: HSV";
         var newShader = Shader.Find(shaderName);
         if (newShader != null)
         {
            mat.shader = newShader;
         }
      }
      else
      {
         mat.shader = HSVShader;
      }
   }

   #endregion

   #region Dodge

   static Shader _dodgeShader;
   public static Shader DodgeShader
   {
      get
      {
         if (_dodgeShader == null)
         {
            _dodgeShader = Shader.Find("Unlit/UnlitDodge");
         }
         return _dodgeShader;
      }
   }

   #endregion
}
