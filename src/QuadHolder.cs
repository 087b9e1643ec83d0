using UnityEngine;

using com.ootii.Messages;

/// <summary>
/// Has no members.
/// </summary>
public sealed class QuadHolder
{
}
