// Stand-in for Valheim (its global types) and the game's start: the vanilla prefabs, a Black Forest SpawnSystem and the local player.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

public class Character : MonoBehaviour
{
    public string m_name;
    public int m_level = 1;
    public EffectList m_deathEffects = new EffectList();
}

public class Humanoid : Character
{
    public GameObject[] m_defaultItems = new GameObject[0];
    public GameObject[] m_randomWeapon = new GameObject[0];
    public GameObject[] m_randomArmor = new GameObject[0];
    public GameObject[] m_randomShield = new GameObject[0];
    public ItemSet[] m_randomSets = new ItemSet[0];

    public class ItemSet
    {
        public string m_name;
        public GameObject[] m_items;
    }
}

public class Player : Humanoid
{
    public static Player m_localPlayer;
}

public class EffectList
{
    public EffectData[] m_effectPrefabs = new EffectData[0];

    public class EffectData
    {
        public GameObject m_prefab;
    }
}

public class ItemDrop : MonoBehaviour
{
    public HitData.DamageTypes m_damage;
}

public class HitData
{
    public DamageTypes m_damage;

    public struct DamageTypes
    {
        public float m_damage, m_blunt, m_slash, m_pierce, m_fire, m_poison;

        public void Modify(float multiplier)
        {
            m_damage *= multiplier;
            m_blunt *= multiplier;
            m_slash *= multiplier;
            m_pierce *= multiplier;
            m_fire *= multiplier;
            m_poison *= multiplier;
        }
    }
}

public class Attack
{
    public Humanoid m_character;

    /// <summary>
    /// This is empty here, so damage passes through unchanged; Valheim's method scales the hit
    /// data's damage.
    /// </summary>
    public void ModifyDamage(HitData hitData)
    {
    }
}

public class Aoe : MonoBehaviour
{
    public bool m_useAttackSettings = true;
    public HitData.DamageTypes m_damage;

    public void Setup(Character owner, HitData hitData)
    {
        if (m_useAttackSettings && hitData != null)
            m_damage = hitData.m_damage;
    }
}

public class Projectile : MonoBehaviour
{
    public HitData.DamageTypes m_damage;

    public void Setup(Character owner, HitData hitData)
    {
        if (hitData != null)
            m_damage = hitData.m_damage;
    }
}

public class SpawnSystem : MonoBehaviour
{
    private static List<SpawnSystem> m_instances = new List<SpawnSystem>();
    public List<SpawnSystemList> m_spawnLists = new List<SpawnSystemList>();

    private void Awake()
    {
        m_instances.Add(this);
    }

    /// <summary>
    /// The level is drawn uniformly from m_minLevel to m_maxLevel inclusive, with the +1 offsetting
    /// Range's exclusive upper bound, so the Troll entry's 1 to 3 gives each level a one-in-three
    /// chance. Valheim's spawn instead starts at the minimum and raises the level one step at a
    /// time with a level-up chance.
    /// </summary>
    public GameObject Spawn(SpawnData critter, Vector3 spawnPoint, bool eventSpawner)
    {
        GameObject spawned = Object.Instantiate(critter.m_prefab);
        spawned.transform.position = spawnPoint;
        Character character = spawned.GetComponent<Character>();
        if (character)
            character.m_level = UnityEngine.Random.Range(critter.m_minLevel, critter.m_maxLevel + 1);
        return spawned;
    }

    public class SpawnData
    {
        public string m_name = "";
        public bool m_enabled = true;
        public GameObject m_prefab;
        public Heightmap.Biome m_biome;
        public Heightmap.BiomeArea m_biomeArea = Heightmap.BiomeArea.Everything;
        public int m_maxSpawned = 1;
        public float m_spawnInterval = 4f;
        public float m_spawnChance = 100f;
        public int m_groupSizeMin = 1;
        public int m_groupSizeMax = 1;
        public bool m_spawnAtNight = true;
        public bool m_spawnAtDay = true;
        public int m_minLevel = 1;
        public int m_maxLevel = 1;
        public string m_requiredGlobalKey = "";
        public bool m_huntPlayer;

        public SpawnData Clone() => (SpawnData)MemberwiseClone();
    }
}

public class SpawnSystemList : MonoBehaviour
{
    public List<SpawnSystem.SpawnData> m_spawners = new List<SpawnSystem.SpawnData>();
}

public class CreatureSpawner : MonoBehaviour
{
    public GameObject m_creaturePrefab;
    public int m_minLevel = 1;
    public int m_maxLevel = 1;
}

public class Heightmap : MonoBehaviour
{
    public enum Biome
    {
        None = 0,
        Meadows = 1,
        BlackForest = 8
    }

    public enum BiomeArea
    {
        Edge = 1,
        Median = 2,
        Everything = 3
    }

    // A plain world: Meadows within 1000 m of the centre, Black Forest beyond.
    public static Biome FindBiome(Vector3 point) =>
        Math.Sqrt(point.x * point.x + point.z * point.z) < 1000 ? Biome.Meadows : Biome.BlackForest;
}

public class ZoneSystem
{
    public static ZoneSystem instance = new ZoneSystem();

    public static (int x, int y) GetZone(Vector3 point) => ((int)Math.Floor(point.x / 64), (int)Math.Floor(point.z / 64));

    // Flat ground.
    public float GetGroundHeight(Vector3 point) => 0f;
}

public class Terminal
{
    public static readonly Dictionary<string, (bool isCheat, Action<string[], Terminal> run)> commands =
        new Dictionary<string, (bool, Action<string[], Terminal>)>();
    public static bool m_cheat;
    public readonly List<string> m_lines = new List<string>();

    public void AddString(string text)
    {
        m_lines.Add(text);
        Console.WriteLine(text);
    }

    public void TryRunCommand(string text)
    {
        string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        if (words[0] == "devcommands")
        {
            m_cheat = !m_cheat;
            AddString($"Dev commands: {m_cheat}");
        }
        else if (!commands.TryGetValue(words[0], out var command))
            AddString($"Unknown command: {words[0]}");
        else if (command.isCheat && !m_cheat)
            AddString($"{words[0]} is a cheat: enter devcommands first");
        else
            command.run(words.Skip(1).ToArray(), this);
    }
}

public static class Version
{
    /// <summary>
    /// This returns a fixed string whatever the argument, whereas Valheim reports the running
    /// game's version.
    /// </summary>
    public static string GetVersionString(bool includeMercurialHash = false) => "0.0.0 (stand-in)";
}

public class Localization
{
    public static Localization instance = new Localization();

    /// <summary>
    /// This returns the text unchanged, so tokens such as $enemy_troll stay as written; Valheim
    /// replaces $ tokens with translated text.
    /// </summary>
    public string Localize(string text) => text;
}

public static class Game
{
    public static void Start()
    {
        Shader shader = new Shader
        {
            name = "Custom/Creature",
            properties = new[] { ("_Color", ShaderPropertyType.Color, "Color"), ("_MainTex", ShaderPropertyType.Texture, "Albedo"), ("_Glossiness", ShaderPropertyType.Range, "Smoothness") }
        };
        Material material = new Material(shader) { name = "troll", shaderKeywords = new[] { "_NORMALMAP" } };
        material.SetColor("_Color", new Color(1f, 1f, 1f));
        material.SetTexture("_MainTex", new Texture { name = "troll_d", width = 2048, height = 2048 });
        material.SetVector("_MainTex_ST", new Vector4(1f, 1f, 0f, 0f));
        material.SetFloat("_Glossiness", 0.2f);

        GameObject ragdoll = new GameObject("Troll_ragdoll");
        Body(ragdoll, material);
        ragdoll.AddComponent<ParticleSystem>().main = new ParticleSystem.MainModule { playOnAwake = true };

        GameObject item = new GameObject("troll_punch");
        item.AddComponent<ItemDrop>().m_damage.m_blunt = 70f;

        GameObject troll = new GameObject("Troll") { layer = 9 };
        Humanoid humanoid = troll.AddComponent<Humanoid>();
        humanoid.m_name = "$enemy_troll";
        humanoid.m_defaultItems = new[] { item };
        humanoid.m_deathEffects.m_effectPrefabs = new[] { new EffectList.EffectData { m_prefab = ragdoll } };
        troll.AddComponent<Rigidbody>().mass = 1000f;
        CapsuleCollider collider = troll.AddComponent<CapsuleCollider>();
        collider.radius = 1f;
        collider.height = 5f;
        collider.direction = 1;
        Animator animator = troll.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "troll" };
        animator.avatar = new Avatar { name = "TrollAvatar" };
        troll.AddComponent<LODGroup>().SetLODs(new[] { new LOD(0.05f, new[] { Body(troll, material) }) });

        new GameObject("Greyling").AddComponent<Character>().m_name = "$enemy_greyling";

        SpawnSystemList list = new GameObject("BlackForestSpawns").AddComponent<SpawnSystemList>();
        list.m_spawners.Add(new SpawnSystem.SpawnData
        {
            m_name = "Troll", m_prefab = troll, m_biome = Heightmap.Biome.BlackForest, m_spawnChance = 10f, m_spawnInterval = 1000f, m_maxLevel = 3
        });
        new GameObject("_ZoneCtrl").AddComponent<SpawnSystem>().m_spawnLists.Add(list);

        // The player stands at the edge of the Black Forest, facing it.
        Player.m_localPlayer = new GameObject("Player").AddComponent<Player>();
        Player.m_localPlayer.transform.position = new Vector3(975f, 0f, 0f);
        Player.m_localPlayer.transform.forward = new Vector3(1f, 0f, 0f);

        Jotunn.Managers.PrefabManager.VanillaPrefabsAvailable();
    }

    private static Renderer Body(GameObject creature, Material material)
    {
        GameObject visual = new GameObject("Visual");
        visual.transform.parent = creature.transform;
        Transform hips = new GameObject("Hips").transform;
        hips.parent = visual.transform;
        SkinnedMeshRenderer renderer = visual.AddComponent<SkinnedMeshRenderer>();
        renderer.sharedMesh = new Mesh { name = creature.name, vertexCount = 4000, subMeshCount = 1 };
        renderer.rootBone = hips;
        renderer.bones = new[] { hips };
        renderer.sharedMaterials = new[] { material };
        return renderer;
    }
}
