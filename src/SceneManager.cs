/*
 * Builds the level as a chain of block prefabs and recycles them. Awake caches every prefab from
 * Resources under keys like "Beginning/2". LoadBlocks wraps one random Beginning block, activates
 * it and starts the game, then wraps each world's random picks. SpawnScene is called from
 * triggers. It places a random inactive block of the current world flush to the right of the block
 * just crossed, and deactivates the crossed block 5.5 s later. The ChangeWorld timer sets the
 * changed flag, and the next spawn consumes that flag to advance currentWorld. RestartScene resets
 * the counters and stops every coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Order matters: entry 0 supplies the first particle colour, and currentWorld indexes the
    /// later entries as worlds advance.
    /// </summary>
    public List<WorldSettings> worldSettings = new List<WorldSettings>();
    /// <summary>
    /// Entry 0 is used as the Beginning count; other worlds are found by matching their enum name
    /// string.
    /// </summary>
    public List<RealBlockCount> realBlockCount = new List<RealBlockCount>();
    private Vector3 defaultScenePosition;

    private Dictionary<string, GameObject> cachedAssets = new Dictionary<string, GameObject>();
    private Coroutine coroutine;
    private List<ScenePresets> presets = new List<ScenePresets>();
    /// <summary>
    /// -1 before loading, 0 once the Beginning block is active, and 1 after the first spawn; only
    /// the value 0 selects the first-spawn branch.
    /// </summary>
    private int currentBlock = -1;
    public bool mayPlatformsMove = false;

    public static SceneManager instance = null;
    /// <summary>
    /// Doubles inside ChangeWorld: the first flag comes at 10 s, the second 20 s later, 30 s after
    /// the first spawn.
    /// </summary>
    private float timeToChange = 10f;
    private int currentWorld = 1;
    private int log;
    /// <summary>
    /// Set by ChangeWorld and cleared by the next SpawnScene, which then switches to the next
    /// world.
    /// </summary>
    private bool changed = false;
    
    private void Awake()
    {
        instance = this;

        // Assets are cached here so that LoadBlocks and SpawnScene index the dictionary rather
        // than calling Resources.Load during play. A duplicated Beginning world in worldSettings
        // would add its first blocks twice and throw.
        CacheAssets();
    }

    private void CacheAssets()
    {
        for (int c = 0; c < worldSettings.Count; c++)
        {
            if (worldSettings[c].world == World.Beginning)
            {
                // Beginning keys are added here and then written again by the loop below through
                // the indexer, which replaces the value instead of throwing.
                for (int k = 0; k < realBlockCount[0].count; k++)
                {
                    var name = "Beginning/" + k;
                    cachedAssets.Add(name, Resources.Load<GameObject>(name));
                }
            }

            // First throws if no realBlockCount entry carries this world's name.
            int blockCount = realBlockCount.First(r => r.world == worldSettings[c].world.ToString()).count;
            for (int j = 0; j < blockCount; j++)
            {
                var name = worldSettings[c].world + "/" + j;
                cachedAssets[name] = Resources.Load<GameObject>(name);
            }
        }
    }

    public void LoadScene()
    {
        StartCoroutine(LoadBlocks());
    }

    public IEnumerator LoadBlocks()
    {
        for (int i = 0; i < worldSettings.Count; i++)
        {
            ScenePresets last = null;
            if (worldSettings[i].world == World.Beginning)
            {
                // The integer Random.Range excludes its maximum, so a count of 3 picks keys 0 to
                // 2.
                GameObject preset = cachedAssets["Beginning/" + Random.Range(0, realBlockCount[0].count)];
                presets.Add(new ScenePresets(preset, worldSettings[i]));
                last = presets.Last();
                defaultScenePosition = last.preset.transform.position;
                last.ActiveScene(true, defaultScenePosition, -1);
                last.SetSortingIndex(presets.Count);
                currentBlock = 0;
                GameController.instance.Play();
                
                // Yields one frame after Play so the start block is live before the remaining
                // blocks are built.
                yield return null;   
            }
            
            // The world's index list is emptied before GetRandomPreset returns this load's picks
            // out of blockCount prefabs.
            worldSettings[i].indexes.Clear();
            
            int blockCount = realBlockCount.First(r => r.world == worldSettings[i].world.ToString()).count;
            List<int> indexes = worldSettings[i].GetRandomPreset(0, blockCount);

            for (int j = 0; j < indexes.Count; j++)
            {
                GameObject preset = cachedAssets[worldSettings[i].world +"/" + indexes[j]];
                presets.Add(new ScenePresets(preset, worldSettings[i]));
                last = presets.Last();
                // The sorting index is the preset's 1-based position in presets.
                last.SetSortingIndex(presets.Count);
            }
        }

        yield return null;
    }

    public void DestroyScene()
    {
        // Emptying the list after destroying the objects makes the next LoadBlocks start again at
        // index 0, which the Beginning logic relies on.
        presets.ForEach(r => Destroy(r.preset));
        presets.Clear();
    }
    
    private IEnumerator ChangeWorld()
    {
        // The flag may be set twice: at 10 s, then again after a further 20 s if a spawn consumed
        // it meanwhile. The second setting also lets platforms move. timeToChange stays doubled
        // until RestartScene.
        yield return new WaitForSeconds(timeToChange);
        if (!changed)
        {
            changed = true;
        }
        timeToChange *= 2;
        yield return new WaitForSeconds(timeToChange);
        if (!changed)
        {
            changed = true;
            mayPlatformsMove = true;
        }
    }
    
    public void SpawnScene(GameObject scene)
    {
        if (!GameController.instance.CanSpawn) return;
        Vector2 targetPosition = Vector2.zero;
        int sceneIndex = -1;
        int sceneSortingIndex = -1;
        GameObject sceneToDisable = null;
        // First spawn after loading: tints existing and future background particles and places
        // presets[1] after the Beginning block.
        if (currentBlock == 0)
        {
            var particleSystem = Camera.main.transform.GetChild(0).GetComponent<ParticleSystem>();
            particleSystem.startColor = worldSettings[0].backgroundParticleColor;
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount];
            particleSystem.GetParticles(particles);
            if (particles.Length > 0)
            {
                for (int j = 0; j < particles.Length; j++)
                {
                    particles[j].color = worldSettings[0].backgroundParticleColor;
                }

                particleSystem.SetParticles(particles, particles.Length);
            }

            currentBlock++;
            sceneIndex = currentBlock;
                
            // x is the previous block's right edge plus half the new block's width, with
            // lossyScale.x taken as width. A block at x 0 with scale 20 ends at 10, so a new block
            // of scale 30 is centred at 25.
            targetPosition = new Vector2((presets[currentBlock - 1].preset.transform.lossyScale.x / 2f
                                          + presets[currentBlock - 1].preset.transform.position.x)
                                         + presets[sceneIndex].preset.transform.lossyScale.x / 2f,
                presets[currentBlock].preset.transform.position.y);

            sceneToDisable = presets[currentBlock - 1].preset;

            // ChangeWorld starts only on this first spawn.
            StartCoroutine(ChangeWorld());
        }
        else
        {
            // Any later spawn attaches to the scene passed in, the block the player just crossed.
            sceneIndex = FindDisabledScene();
                    
            targetPosition = new Vector2((scene.transform.lossyScale.x / 2f + scene.transform.position.x) + presets[sceneIndex].preset.transform.lossyScale.x / 2f,
                scene.transform.position.y);

            sceneToDisable = scene;

            if (changed)
            {
                changed = false;
                presets[sceneIndex].EnableEnd();
                var particleSystem = Camera.main.transform.GetChild(0).GetComponent<ParticleSystem>();
                // Reads the next world's colour before incrementing, so currentWorld must stay
                // below worldSettings.Count.
                particleSystem.startColor = worldSettings[currentWorld].backgroundParticleColor;
                currentWorld++;
            }
            
            // The post-decrement returns the current sortingOrder and lowers the stored one by one
            // for the next reuse.
            sceneSortingIndex = presets[sceneIndex].background.sortingOrder--;
        }
        
        presets[sceneIndex].ActiveScene(true, targetPosition, sceneSortingIndex);
        
        // The block's first child is enabled, and any MovePlatformParent on it is reset by a
        // coroutine running on this manager.
        presets[sceneIndex].preset.transform.GetChild(0).gameObject.SetActive(true);
        MovePlatformParent movePlatformParent =
            presets[sceneIndex].preset.transform.GetChild(0).GetComponent<MovePlatformParent>();
        if (movePlatformParent != null)
        {
            StartCoroutine(movePlatformParent.WaitAndReset());
        }

        DisableScene(sceneToDisable);
    }

    public void StopCurrentCoroutine()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine); 
        }
    }
    
    private void DisableScene(GameObject scene)
    {
        // Only the latest disable coroutine is kept, so StopCurrentCoroutine cancels just that
        // one.
        coroutine = StartCoroutine(DisableSceneCoroutine(scene));
    }
    
    public void RestartScene()
    {
        // This also cancels pending disables and the ChangeWorld timer.
        StopAllCoroutines();
        currentBlock = -1;
        currentWorld = 1;
        timeToChange = 10f;
        
        changed = false;
    }
    
    private IEnumerator DisableSceneCoroutine(GameObject scene)
    {
        yield return new WaitForSeconds(5.5f); 
        
        // Matches by object reference; a scene not in presets is left as it is.
        var preset = presets.FirstOrDefault(r => r.preset == scene);
        if (preset != null)
        {
            preset.ActiveScene(false, Vector2.zero, -1);
        }
    }

    private int FindDisabledScene()
    {
        // Index 0, the Beginning block, is never picked. The search retries until it finds an
        // inactive preset of currentWorld, so one must exist.
        int random = Random.Range(1, presets.Count);
        if (!presets[random].isActive && presets[random].worldId == currentWorld)
        {
            return random;
        }

        return FindDisabledScene();
    }

    private string convertToString(World world)
    {
        // Returns the enum member's name as declared.
        return Enum.GetName(world.GetType(), world);
    }
}
