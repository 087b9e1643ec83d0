/// <summary>
/// Event handler type taking a sender object and a user name string.
/// </summary>
public delegate void SignOutEventHandler(object sender, string userName);
