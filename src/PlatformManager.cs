using System;
using UnityEngine;

/// <summary>
/// The desktop platform: the player is a local user named by the GAME_USER_NAME environment
/// variable ("Player" when unset), nobody is signed in to an online service, and saves finish at
/// once, so the platform is never busy.
/// </summary>
public sealed class PlatformManager : Manager
{
	public event SignInEventHandler OnUserSignedIn;
	public event SignOutEventHandler OnUserSignedOut;
	public event OutOfSpaceHandler OnOutOfSpace;

	private string userName;

	public string UserName
	{
		get
		{
			if (userName == null)
			{
				userName = Environment.GetEnvironmentVariable("GAME_USER_NAME");
				if (string.IsNullOrEmpty(userName))
				{
					userName = "Player";
				}
			}
			return userName;
		}
	}

	// No account picture on the desktop; the front menu falls back to its default.
	public Texture2D UserPic
	{
		get { return null; }
	}

	public bool IsOnline
	{
		get { return false; }
	}

	public bool IsBusy
	{
		get { return IsWriting || IsAnythingLoading; }
	}

	public bool IsWriting
	{
		get { return false; }
	}

	public bool IsAnythingLoading
	{
		get { return false; }
	}

	/// <summary>
	/// Any pad may start the game; there is no per-pad user to pick.
	/// </summary>
	public bool StartGame(int joystickIndex)
	{
		return true;
	}

	public bool CanSwitch(int joystickIndex)
	{
		return true;
	}

	// Writes never run out of space here, so there is no pending write to retry or drop.
	public void ForceRetryWrite()
	{
	}

	public void ForceFinishWrite()
	{
	}
}
