namespace Server.http
{
	/// <summary>
	/// HTTP verb of a request. Get comes first, so a request that never sets its method
	/// (DownloadFileRequest) is sent as a GET.
	/// </summary>
	public enum RequestMethod
	{
		Get,
		Post,
		Put,
		Delete
	}
}
