/*
 * Singleton front for Google Analytics. Initialize creates the GAv3 resource object, keeps it
 * across scene loads and holds its GoogleAnalyticsV3 component, which every other method uses, so
 * they rely on Initialize having run. Simple events go under the category "game".
 */
using UnityEngine;

namespace Melreza
{
    public class GACenter : Singleton<GACenter>
    {
        GoogleAnalyticsV3 gav3;

        public GACenter()
		{

		}

        protected override void Initialize()
        {
            base.Initialize();
            gav3 = Util.CreateInResource("GAv3").GetComponent<GoogleAnalyticsV3>();
            // DontDestroyOnLoad on a component keeps its whole GameObject.
            Object.DontDestroyOnLoad(gav3);
        }

        public void StartSession()
        {
            this.gav3.StartSession();
        }

        public void LogSimpleEvent(string action)
        {
            this.LogEvent("game", action);
        }

        public void LogEvent(string category, string action)
        {
            this.gav3.LogEvent(new EventHitBuilder().SetEventCategory(category).SetEventAction(action));
        }

        public void LogEventValue(string category, string action, long value)
        {
            this.gav3.LogEvent(new EventHitBuilder().SetEventCategory(category).SetEventAction(action).SetEventValue(value));
        }

        public string GetBundleVersion()
        {
            return this.gav3.bundleVersion;
        }
    }
}
