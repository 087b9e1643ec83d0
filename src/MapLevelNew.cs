/*
 * Map level type that adds nothing to LevelObj and inherits all its behaviour.
 */
using UnityEngine;

public sealed class MapLevelNew : LevelObj
{
}
