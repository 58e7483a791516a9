using UnityEngine;

/// <summary>
/// One pooled level block: an inactive copy of a block prefab that SceneManager shows, places and
/// hides.
/// </summary>
public class ScenePresets
{
    public GameObject preset;
    public SpriteRenderer background;
    public int worldId;
    public bool isActive;

    public ScenePresets(GameObject prefab, WorldSettings settings)
    {
        preset = Object.Instantiate(prefab);
        preset.SetActive(false);
        background = preset.GetComponent<SpriteRenderer>();
        worldId = (int)settings.world;
    }

    /// <summary>
    /// Shows the block at position, or hides it with its end marker. The background's sorting
    /// order is left as SpawnScene set it.
    /// </summary>
    public void ActiveScene(bool active, Vector2 position, int sortingIndex)
    {
        isActive = active;
        if (active)
        {
            preset.transform.position = position;
        }
        else
        {
            preset.transform.Find("End").gameObject.SetActive(false);
        }
        preset.SetActive(active);
    }

    public void SetSortingIndex(int index)
    {
        background.sortingOrder = index;
    }

    /// <summary>
    /// Shows the end marker that closes a world.
    /// </summary>
    public void EnableEnd()
    {
        preset.transform.Find("End").gameObject.SetActive(true);
    }
}
