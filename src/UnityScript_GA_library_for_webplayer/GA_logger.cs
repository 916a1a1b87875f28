/// <summary>
/// Callbacks for logging raw data and each request's start, success or failure by URL.
/// </summary>
interface IGALogger
{
	void log(string data);
	void logStartRequest(string url);
	void logSuccessfulRequest(string url);
	void logFailedRequest(string url, string error);
}
