/*
 * Exposes three static pools, for sprite meshes, text meshes and audio sources, through static
 * spawn and despawn methods. Awake builds the pools, passing 100000, 100 and 10 to their
 * constructors, so a static call made before it runs finds a null pool, and a second PoolsManager
 * would replace all three.
 */
using UnityEngine;
using Rewired.UI;

/// <summary> Manager of all the prefab pools
/// </summary>
public sealed class PoolsManager : MonoBehaviour
{
    #region Fields
    //list of all prefabs to manage
    public Transform[] prefabs;

    //pools
    private static MeshPool<solnoroMesh> poolSprite;
    private static MeshPool<solnoroTextMesh> poolFont;
    private static CompPool<AudioSource> poolAudio;
    #endregion

    public void Awake()
    {
        poolSprite = new MeshPool<solnoroMesh>(100000);
        poolFont = new MeshPool<solnoroTextMesh>(100);
        poolAudio = new CompPool<AudioSource>(10);
    }

    #region Sprite Pool
    public static solnoroMesh SpawnSprite()
    {
        return poolSprite.Spawn();
    }
    public static void DespawnSprite(solnoroMesh instance)
    {
        poolSprite.Despawn(instance);
    }
    /// <summary>
    /// Returns whatever text the sprite pool's LogCount produces.
    /// </summary>
    public static string LogSprites()
    {
        return poolSprite.LogCount();
    }
    #endregion

    #region Text Pool
    public static solnoroTextMesh SpawnFont()
    {
        return poolFont.Spawn();
    }
    public static void DespawnFont(solnoroTextMesh instance)
    {
        poolFont.Despawn(instance);
    }
    #endregion

    #region Audio Pool

    public static AudioSource SpawnAudio()
    {
        return poolAudio.Spawn();
    }
    public static void DespawnAudio(AudioSource instance)
    {
        poolAudio.Despawn(instance);
    }

    #endregion
}
