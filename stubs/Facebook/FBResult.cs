// Stand-in for the Facebook Unity SDK's FBResult: the answer to an FB call (Error is null on success).
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Error { get; private set; }

	public string Text { get; private set; }
}
