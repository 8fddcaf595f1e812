/*
 * Checks how a data server request fails with no server to reach: through its callback, or by
 * canceling when no callback is set.
 */
using Xunit;

public class DataServerTests
{
	public DataServerTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void AnUnreachableServerReportsTheErrorThroughTheCallbackOrCancelsARequestThatNoOneAwaits()
	{
		DataServerRequest answered = null;
		DataServerRequest request = new DataServerRequest { Key = "Localization" };
		request.dataServerRequestCallback = result => answered = result;

		// The callback has already run when Send returns, so the assertions follow at once.
		request.Send();

		Assert.Same(request, answered);
		Assert.True(request.DidError);
		Assert.False(string.IsNullOrEmpty(request.ErrorMessage));
		// Reset clears the error before the request is sent again.
		request.Reset();
		Assert.False(request.DidError);
		// With no callback set, the next send ends canceled.
		request.dataServerRequestCallback = null;
		request.Send();
		Assert.True(request.IsCanceled);
	}
}
