#pragma warning disable 1591

namespace Fenrobex.Garderio.Droid {
	
	
	/// <summary>
	/// Helper class that wraps all generated resources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Layout {
			
			// aapt resource id for Resources/layout/Tabbar.xml
			public const int Tabbar = 2131427328;
			
			// aapt resource id for Resources/layout/Toolbar.xml
			public const int Toolbar = 2131427329;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Style {
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
