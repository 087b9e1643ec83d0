using UnityEngine;

// Token: 0x02000032 RID: 50
public sealed class LevelSushi : LevelObj
{
}
