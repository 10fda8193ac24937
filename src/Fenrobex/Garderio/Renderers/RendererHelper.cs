/*
 * Applies the app's font to Android text views for custom renderers. SetViewTypeface reads the
 * family and bold or italic setting from a Xamarin.Forms Label or Button, turns them into a
 * TypefaceStyle and loads the typeface from the app's assets. The resource service that supplies
 * the default family name comes from SimpleIoc in the static constructor when that instance
 * already exists, or from SetResourceService. It must be set before GetDefaultTypeface runs.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Mobile.Interfaces.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using GalaSoft.MvvmLight.Ioc;
namespace Fenrobex.Garderio.Renderers
{
    public static class RendererHelper
    {
        /// <summary>
        /// Caches the last loaded typeface and is returned unchanged when no context is passed.
        /// </summary>
        static Typeface _defaultTypeface;
        static IApplicationResourceService resourceService;
        static RendererHelper()
        {
            if (SimpleIoc.Default.ContainsCreated<IApplicationResourceService>())
                SetResourceService(SimpleIoc.Default.GetInstance<IApplicationResourceService>());
        }

        public static void SetResourceService(IApplicationResourceService resService)
        {
            resourceService = resService;
        }

        public static void SetViewTypeface(Context context, TextView control, View view, string Font)
        {
            var isBold = false;
            var isItalic = false;
            string fontFamily = null;

            var lbl = view as Label;
            if (lbl != null)
            {
                fontFamily = lbl.FontFamily;
                // These are equality checks, so a Bold and Italic combination sets neither flag
                // and ends up Normal.
                isBold = lbl.FontAttributes == FontAttributes.Bold;
                isItalic = lbl.FontAttributes == FontAttributes.Italic;
            }

            var btn = view as Xamarin.Forms.Button;
            if (btn != null)
            {
                // A Button's font family is not read, so a Button always gets the default family.
                isBold = btn.FontAttributes == FontAttributes.Bold;
                isItalic = btn.FontAttributes == FontAttributes.Italic;
            }

            var style = GetTypefaceStyle(isBold, isItalic);

            var typeface = GetDefaultTypeface(context, fontFamily);
            if (typeface != null)
                control.SetTypeface(typeface, style);

        }

        public static Android.Graphics.Typeface GetDefaultTypeface(Context context, string fFamily = null, bool isBold = false, bool isItalic = false)
        {
            // "default" yields null, which leaves the control's typeface untouched.
            if (fFamily == "default") return null; // Xamarin.Forms use default font 
            var defaultFontFamilyName = resourceService.GetDefaultFontFamilyName();
            if (defaultFontFamilyName is null) return null;
            if (context != null)
                _defaultTypeface = Typeface.CreateFromAsset(context.Assets, fFamily ?? defaultFontFamilyName);
            return _defaultTypeface;
        }

        public static TypefaceStyle GetTypefaceStyle(bool isBold = false, bool isItalic = false)
        {
            if (isBold && isItalic)
                return TypefaceStyle.BoldItalic;
            if (isBold)
                return TypefaceStyle.Bold;
            if (isItalic)
                return TypefaceStyle.Italic;
            return TypefaceStyle.Normal;
        }
    }
}
