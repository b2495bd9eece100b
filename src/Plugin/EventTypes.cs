/*
 * Outcomes of fetching and showing an ad, sent in EventResults.
 */
namespace Plugin {
	public enum EventTypes {
		FetchFailed,
		FetchSuccess,
		Failed,
		Opened,
		Skipped,
		Finished,
		Closed
	}

}
