// Stand-in of Android.Content.PM.PackageManager, PackageInfo, ApplicationInfo and their enums (Xamarin.Android):
// the package name and version come from the app's Properties/AndroidManifest.xml in its output folder.
using System.IO;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        XElement manifest;

        XElement Manifest
        {
            get
            {
                if (manifest == null)
                {
                    var plik = Path.Combine(AppHost.AppDir, "Properties", "AndroidManifest.xml");
                    manifest = File.Exists(plik) ? XDocument.Load(plik).Root : new XElement("manifest");
                }
                return manifest;
            }
        }

        internal string ManifestPackage => (string)Manifest.Attribute("package") ?? "KDS_Android";

        /// <summary>
        /// packageName and flags are ignored, so the app's own manifest answers for every name,
        /// whereas Android throws PackageManager.NameNotFoundException for a package that is not
        /// installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            int.TryParse((string)Manifest.Attribute(android + "versionCode"), out int kod);
            return new PackageInfo
            {
                VersionCode = kod,
                VersionName = (string)Manifest.Attribute(android + "versionName")
            };
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public enum PackageInfoFlags
    {
    }

    public enum Permission
    {
        Granted = 0
    }

    public enum ScreenOrientation
    {
        SensorLandscape = 6
    }
}
