/*
 * Reads values from the Xamarin.Forms application resource dictionary and resolves OnPlatform and
 * OnIdiom wrappers to the value for the running device. There are separate methods for reference
 * types and value types. It also collects CSS style sheets embedded in an assembly whose resource
 * names end with a platform and idiom suffix.
 */
using System.Reflection;
using System.Linq;
using System;
using Mobile.Interfaces.Resources;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using static GalaSoft.MvvmLight.Ioc.SimpleIoc;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms;

namespace Mobile.Core.Resources;

public class ApplicationResourceService : IApplicationResourceService
{
    /// <summary>
    /// Empty and readonly, so GetImagePath returns the name unchanged ("logo.png" gives "logo.png")
    /// unless a subclass overrides the method.
    /// </summary>
    protected readonly string ImagesPath = string.Empty;
    protected readonly string DefaultFontFamilyTagName = "DefaultFontFamily";

    private List<StyleSheet> StyleSheets { get; set; } = new List<StyleSheet>();

    public virtual string GetImagePath(string imageName)
    {
        return $"{ImagesPath}{imageName}";
    }

    public virtual string GetDefaultFontFamilyName()
    {
        return GetApplicationResource<string>(DefaultFontFamilyTagName);
    }

    public virtual T GetApplicationResource<T>(string applicationResourceKey, object defaultValue = null) where T : class
    {
        // Lookup order: OnPlatform, then OnIdiom, then a plain value of type T. A key that is
        // missing or has another type falls through to the default.
        if (Application.Current.Resources.TryGetValue(applicationResourceKey, out object resource))
        {
            if (resource is OnPlatform<T> platformResource)
            {
                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                    case Xamarin.Forms.Device.iOS:
                        return platformResource.iOS;

                    case Xamarin.Forms.Device.Android:
                        return platformResource.Android;

                    default:
                        return platformResource.Default;
                }
            }
            else if (resource is OnIdiom<T> idiomResource)
            {
                // An idiom not listed here, such as Watch, leaves the if-chain and returns the
                // default below.
                if (Xamarin.Forms.Device.Idiom == TargetIdiom.Phone)
                {
                    return idiomResource.Phone;
                }
                else if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
                {
                    return idiomResource.Tablet;
                }
                else if (Xamarin.Forms.Device.Idiom == TargetIdiom.Desktop)
                {
                    return idiomResource.Desktop;
                }
                else if (Xamarin.Forms.Device.Idiom == TargetIdiom.TV)
                {
                    return idiomResource.TV;
                }
            }
            else if (resource is T foundResource)
            {
                return foundResource;
            }
        }

        // defaultValue is used only if it is already a T. Otherwise the result is null.
        return defaultValue is T ? (T)defaultValue : null;
    }

    public virtual T GetApplicationResourceStruct<T>(string applicationResourceKey, object defaultValue = null) where T : struct
    {
        if (Application.Current.Resources.TryGetValue(applicationResourceKey, out object resource))
        {
            if (resource is OnPlatform<T> platformResource)
            {
                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                    case Xamarin.Forms.Device.iOS:
                        return platformResource.iOS;

                    case Xamarin.Forms.Device.Android:
                        return platformResource.Android;

                    default:
                        return platformResource.Default;
                }
            }
            else if (resource is OnIdiom<T> idiomResource)
            {
                if (Xamarin.Forms.Device.Idiom == TargetIdiom.Phone)
                {
                    return idiomResource.Phone;
                }
                else if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
                {
                    return idiomResource.Tablet;
                }
                else if (Xamarin.Forms.Device.Idiom == TargetIdiom.Desktop)
                {
                    return idiomResource.Desktop;
                }
                else if (Xamarin.Forms.Device.Idiom == TargetIdiom.TV)
                {
                    return idiomResource.TV;
                }
            }
            else if (resource is T foundResource)
            {
                return foundResource;
            }
        }

        // Same rule as the reference version, except that the fallback is default(T), for example
        // 0 for int.
        return defaultValue is T ? (T)defaultValue : default(T);
    }

    public void ImportCustomStyleSheetFromAssembly(Assembly applicationAssembly, string cssResourceSuffix = null)
    {
        // Load Custom Styles
        var customCSSSuffix = cssResourceSuffix ?? $"style-{Xamarin.Forms.Device.RuntimePlatform}-{Xamarin.Forms.Device.Idiom}.css";

        var styles = applicationAssembly
            .GetManifestResourceNames()
            .Where(x => x.EndsWith(customCSSSuffix, StringComparison.InvariantCultureIgnoreCase))
            .Select(x => StyleSheet.FromAssemblyResource(applicationAssembly, x))
            .ToList();

        // Sheets are appended, so importing the same assembly twice adds each sheet twice.
        this.StyleSheets.AddRange(styles);
    }

    public IEnumerable<StyleSheet> GetCustomStyleSheets()
    {
        // Returns the live list, so sheets imported later are included when it is enumerated.
        return this.StyleSheets;
    }
}
