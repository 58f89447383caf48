/// <summary>
/// Three interfaces: show an alert, receive a game event with two parameters, show a tip.
/// </summary>
public interface AlertHandler
{
	void F_ShowAlert(string Parameter = "");
}

public interface EventHandler
{
	void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2);
}

public interface TipsHandler
{
	void F_ShowTip(string Parameter = "");
}
