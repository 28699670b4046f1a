// The program's resources (Resources.resx), in the form that Visual Studio's resource designer writes.

namespace restrimer.Properties {
    
    
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("restrimer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap MainSlide {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MainSlide")));
            }
        }
    }
}
