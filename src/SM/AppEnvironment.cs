/*
 * Reports the program's version, taken from its own assembly.
 */
namespace SM
{
    public class AppEnvironment : IEnvironment
    {
        public string VersionName
        {
            get { return typeof(AppEnvironment).Assembly.GetName().Version.ToString(3); }
        }
    }
}
