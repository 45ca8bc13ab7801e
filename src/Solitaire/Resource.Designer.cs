#pragma warning disable 1591

namespace Solitaire {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        public static void UpdateIdValues() {
        }
        public Resource() {
        }
        public class Attribute {
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private Attribute() {
            }
        }
        
        public class Color {
            public const int Icon_background = 2130771968;
            static Color() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private Color() {
            }
        }
        
        public class Drawable {
            
            // aapt resource value: 0x7f020000
            public const int Splash = 2130837504;
            
            // aapt resource value: 0x7f020001
            public const int SplashLayout = 2130837505;
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private Drawable() {
            }
        }
        
        public class Mipmap {
            
            // aapt resource value: 0x7f030000
            public const int Icon = 2130903040;
            
            // aapt resource value: 0x7f030001
            public const int Icon_foreground = 2130903041;
            
            // aapt resource value: 0x7f030002
            public const int Icon_round = 2130903042;
            static Mipmap() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private Mipmap() {
            }
        }
        
        public class String {
            public const int ApplicationName = 2130968576;
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private String() {
            }
        }
        
        public class Style {
            public const int Theme_Splash = 2131034112;
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
