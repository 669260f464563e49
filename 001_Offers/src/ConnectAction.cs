/// <summary>
/// Connects facebook: waits for its initialization, then logs in unless already authenticated.
/// Success tells the outcome once the next actions run.
/// </summary>
public class ConnectAction : ExecutingAction
{
	private readonly FacebookWrapper facebook;

	private readonly string location;

	public ConnectAction(FacebookWrapper facebook, string location)
	{
		this.facebook = facebook;
		this.location = location;
	}

	public bool Success { get; private set; }

	public override void Execute()
	{
		if (facebook.IsInitialized)
		{
			Connect();
		}
		else
		{
			facebook.Initialized += Facebook_Initialized;
		}
	}

	/// <summary>
	/// Stops listening to the wrapper, so a later outcome no longer finishes this action.
	/// </summary>
	public void BreakConnections()
	{
		facebook.Initialized -= Facebook_Initialized;
		facebook.LoginSucceed -= Facebook_LoginSucceed;
		facebook.LoginFailed -= Facebook_LoginFailed;
	}

	private void Connect()
	{
		if (facebook.IsAuntificated)
		{
			Finish(true);
		}
		else
		{
			facebook.LoginSucceed += Facebook_LoginSucceed;
			facebook.LoginFailed += Facebook_LoginFailed;
			facebook.Login();
		}
	}

	private void Facebook_Initialized()
	{
		facebook.Initialized -= Facebook_Initialized;
		Connect();
	}

	private void Facebook_LoginFailed(string error)
	{
		Logger.LogFormat("Login from {0} failed: {1}", "FACEBOOK", location, error);
		Finish(false);
	}

	private void Facebook_LoginSucceed()
	{
		Finish(true);
	}

	private void Finish(bool success)
	{
		BreakConnections();
		Success = success;
		InvokeNextActions();
	}
}
