/*
 * Holds a global config string and formats the app version as name plus code, for example "1.2
 * (34)", returning "?" if the package lookup throws.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
namespace TalvaRio.Framework {
    public class RuntimeGlobals {

        public static string AppConfig = "";

        public static string GetVersionNumber(Context context) {
            string version = "?";
            try {
                PackageInfo packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
                version = packageInfo.VersionName + " (" + packageInfo.VersionCode + ")";
                return version;
            }
            catch {
                return version;
            }
        }
    }
}
