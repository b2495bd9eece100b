/*
 * Tells the Supersonic agent that the app has started.
 */
namespace Plugin {
	public class SupersonicWrapper {

		public static void Traking () {
			Supersonic.Agent.reportAppStarted ();
		}

	}

}
