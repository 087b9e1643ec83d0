/*
 * Declares an editor tool that adds nothing to EditorToolBase.
 */
using UnityEngine;

public sealed class EditorToolParent : EditorToolBase
{
}
