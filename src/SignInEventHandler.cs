/// <summary>
/// Event handler type taking a sender object and a user name string.
/// </summary>
public delegate void SignInEventHandler(object sender, string userName);
