// Stand-in for the maker's PritatroSolutions.SubscriberTools.Library (not to be had here):
// reads the application's name, version, copyright and company from its assembly attributes.
using System.Reflection;

namespace PritatroSolutions.SubscriberTools.Library
{
    public class AppInformationHandler
    {
        public AppInformationHandler(Assembly appAssembly)
        {
            AppName = appAssembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? appAssembly.GetName().Name;
            AppVersionInfo = appAssembly.GetName().Version.ToString();
            CopyrightInfo = appAssembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
            CompanyName = appAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
        }

        public string AppName { get; }
        public string AppVersionInfo { get; }
        public string CopyrightInfo { get; }
        public string CompanyName { get; }
    }
}
