// Stand-in for the Facebook Unity SDK's callback delegates (global namespace here; the scripts name
// only FacebookDelegate, under `using Facebook;`) and its Facebook.HttpMethod enum.
public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isGameShown);

public delegate void FacebookDelegate(FBResult result);

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
