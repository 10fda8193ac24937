/*
 * Resource lookup contract covering image paths, the default font family, typed application
 * resources and custom style sheets imported from an assembly.
 */
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms.StyleSheets;

namespace Mobile.Interfaces.Resources
{
    public interface IApplicationResourceService
    {
        string GetImagePath(string imageName);

        string GetDefaultFontFamilyName();

        /// <summary>
        /// Separate class and struct variants exist. Both take an untyped defaultValue that
        /// defaults to null.
        /// </summary>
        T GetApplicationResource<T>(string applicationResourceKey, object defaultValue = null) where T : class;

        T GetApplicationResourceStruct<T>(string applicationResourceKey, object defaultValue = null) where T : struct;
        void ImportCustomStyleSheetFromAssembly(Assembly applicationAssembly, string cssResourceSuffix = null);

        IEnumerable<StyleSheet> GetCustomStyleSheets();
    }
}
