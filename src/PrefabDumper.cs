/*
 * Writes a plain-text report about troll-like creature prefabs to a file in the BepInEx root
 * folder. DumpTrolls picks root Character prefabs from the Jotunn prefab cache and lists the
 * candidates and loaded spawn entries. It then walks each gammel prefab's hierarchy and reflects
 * over its serialized fields. Objects found under fields whose names hint at death, ragdoll,
 * destroy, remove or petrify are queued through the shared DumpContext and dumped after the gammel
 * prefabs, up to three links deep. Last comes the plain Troll without materials, and any exception
 * aborts the whole dump so that no file is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BepInEx;
using Jotunn.Managers;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace ForestGammeltroll
{
    /// <summary>
    /// Diagnostic tool: dumps the complete component tree, serialized fields, materials/shaders
    /// and humanoid items of the Forest Gammeltroll and the regular Troll to a text file in
    /// the BepInEx folder. Meant to be run once, in-game with this mod loaded.
    /// </summary>
    internal static class PrefabDumper
    {
        public const string DumpFileName = "ForestGammeltroll_PrefabDump.txt";

        private const int MaxFieldDepth = 7;
        private const int MaxListElements = 64;
        private const int MaxLinkedPrefabDepth = 3;

        /// <summary>
        /// Shared state for one dump run. Sb collects the whole report. LinkedQueue and Dumped
        /// drive the linked-prefab pass. CurrentRoot names the prefab whose fields are being walked
        /// and starts every via path. CurrentLinkDepth is how many links away that prefab is from a
        /// gammel prefab.
        /// </summary>
        private class DumpContext
        {
            public readonly StringBuilder Sb = new StringBuilder();
            public readonly Queue<(GameObject Prefab, string Via, int Depth)> LinkedQueue = new Queue<(GameObject, string, int)>();
            public readonly HashSet<GameObject> Dumped = new HashSet<GameObject>();
            public GameObject CurrentRoot;
            public int CurrentLinkDepth;
        }

        public static void DumpTrolls()
        {
            try
            {
                DumpContext ctx = new DumpContext();
                StringBuilder sb = ctx.Sb;

                sb.AppendLine($"ForestGammeltroll prefab dump - Valheim {GameVersionString()} - {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                sb.AppendLine();

                // All character prefabs with "troll" or "gammel" in prefab or display name.
                List<GameObject> candidates = PrefabManager.Cache.GetPrefabs(typeof(Character)).Values
                    .OfType<Character>()
                    .Select(c => c.gameObject)
                    .Where(go => go.transform.parent == null)
                    .Distinct()
                    .OrderBy(go => go.name, StringComparer.OrdinalIgnoreCase)
                    .ToList();

                Section(sb, "CANDIDATE PREFABS (Character prefabs with 'gammel' or 'troll' in the prefab or display name)");
                // The filter matches case-insensitively on the prefab name or the localized
                // display name, so a prefab whose only match is its translated name still appears.
                foreach (GameObject go in candidates.Where(go => IsGammel(go) || ContainsCI(go.name, "troll") || ContainsCI(DisplayName(go), "troll")))
                {
                    Character c = go.GetComponent<Character>();
                    sb.AppendLine($"  {go.name}  m_name=\"{c.m_name}\" display=\"{DisplayName(go)}\"  [{string.Join(", ", go.GetComponents<Component>().Where(cc => cc).Select(cc => cc.GetType().Name))}]");
                }
                sb.AppendLine();
                DumpSpawnReferences(sb);

                List<GameObject> gammels = candidates.Where(IsGammel).ToList();
                // Exact, case-sensitive match. Names such as "Troll_Summoned" are listed as
                // candidates but never used for the comparison.
                GameObject regularTroll = candidates.FirstOrDefault(go => go.name == "Troll");

                // The gammel prefab(s) created by the mod (or an old version) - full dump with materials.
                if (gammels.Count == 0)
                    sb.AppendLine("!!! No prefab containing 'gammel' was found.");
                foreach (GameObject go in gammels)
                {
                    Section(sb, $"FULL DUMP: {go.name}");
                    // Gammel prefabs are dumped at link depth 0, so each link found in their
                    // fields is queued at depth 1.
                    DumpPrefab(ctx, go, includeRenderers: true);
                    DumpHumanoidItems(ctx, go);
                }

                // Death-chain: prefabs referenced by death/ragdoll/destroy fields (e.g. m_deathEffects.m_prefab).
                if (ctx.LinkedQueue.Count > 0)
                {
                    Section(sb, "DEATH CHAIN: prefabs referenced from death/ragdoll/destroy/remove fields");
                    while (ctx.LinkedQueue.Count > 0)
                    {
                        (GameObject prefab, string via, int depth) = ctx.LinkedQueue.Dequeue();
                        // One prefab can be queued more than once before it is dumped, because
                        // EnqueueLinked checks Dumped only at enqueue time. This check dumps each
                        // one only once.
                        if (ctx.Dumped.Contains(prefab))
                            continue;
                        sb.AppendLine();
                        sb.AppendLine($"----- Linked prefab: {prefab.name}  (via {via}) -----");
                        // A dequeued prefab's own links get its depth plus one. Depth 1 queues 2,
                        // 2 queues 3, and depth 3 queues nothing, so the chain stops three links
                        // away from the gammel prefab.
                        ctx.CurrentLinkDepth = depth;
                        DumpPrefab(ctx, prefab, includeRenderers: true);
                    }
                }

                // The regular Troll for comparison: components, stats, items - everything except materials.
                if (regularTroll)
                {
                    Section(sb, "COMPARISON: regular Troll (components and stats, no materials)");
                    // Setting the depth to the maximum makes EnqueueLinked refuse every link from
                    // the Troll's fields. The queue is also not drained again after this point.
                    ctx.CurrentLinkDepth = MaxLinkedPrefabDepth;
                    DumpPrefab(ctx, regularTroll, includeRenderers: false);
                    DumpHumanoidItems(ctx, regularTroll);
                }
                else
                {
                    sb.AppendLine("!!! No prefab named exactly 'Troll' was found.");
                }

                string path = Path.Combine(Paths.BepInExRootPath, DumpFileName);
                // Overwrites any earlier dump. The file is written only after every section has
                // been built in memory.
                File.WriteAllText(path, sb.ToString());
                Jotunn.Logger.LogInfo($"Prefab dump written to {path} ({gammels.Count} gammel prefab(s), troll found: {regularTroll != null})");
            }
            catch (Exception ex)
            {
                // A failure anywhere, including reflection or file I/O, is logged and leaves no
                // partial file behind.
                Jotunn.Logger.LogError($"Prefab dump failed: {ex}");
            }
        }

        private static void DumpSpawnReferences(StringBuilder sb)
        {
            Section(sb, "SPAWN REFERENCES (loaded SpawnSystemList / CreatureSpawner entries for trolls)");
            // FindObjectsOfTypeAll also returns assets and inactive objects, so spawn lists that
            // are loaded but not in a scene are included.
            foreach (SpawnSystemList list in Resources.FindObjectsOfTypeAll<SpawnSystemList>())
            {
                foreach (SpawnSystem.SpawnData data in list.m_spawners)
                {
                    // Entries with an unset or destroyed prefab are skipped before their names are
                    // read.
                    if (!data.m_prefab)
                        continue;
                    if (ContainsCI(data.m_prefab.name, "troll") || ContainsCI(data.m_prefab.name, "gammel"))
                    {
                        sb.AppendLine($"  SpawnSystemList '{list.name}': name='{data.m_name}' prefab={data.m_prefab.name} biome={data.m_biome} area={data.m_biomeArea} " +
                                      $"enabled={data.m_enabled} chance={F(data.m_spawnChance)} interval={F(data.m_spawnInterval)} maxSpawned={data.m_maxSpawned} " +
                                      $"group={data.m_groupSizeMin}-{data.m_groupSizeMax} night={data.m_spawnAtNight} day={data.m_spawnAtDay} " +
                                      $"levels={data.m_minLevel}-{data.m_maxLevel} globalKey='{data.m_requiredGlobalKey}' huntPlayer={data.m_huntPlayer}");
                    }
                }
            }
            foreach (CreatureSpawner spawner in Resources.FindObjectsOfTypeAll<CreatureSpawner>())
            {
                if (spawner.m_creaturePrefab && (ContainsCI(spawner.m_creaturePrefab.name, "troll") || ContainsCI(spawner.m_creaturePrefab.name, "gammel")))
                    sb.AppendLine($"  CreatureSpawner on '{GetPath(spawner.transform)}': prefab={spawner.m_creaturePrefab.name} levels={spawner.m_minLevel}-{spawner.m_maxLevel}");
            }
            sb.AppendLine("  (Location prefabs are soft-referenced and usually not loaded at the main menu, so CreatureSpawners in locations may be missing here.)");
            sb.AppendLine();
        }

        private static void DumpPrefab(DumpContext ctx, GameObject prefab, bool includeRenderers)
        {
            // The prefab is marked as dumped before its fields are walked, so links pointing back
            // to it are never queued.
            ctx.Dumped.Add(prefab);
            // The caller's root is saved and put back afterwards, so any later via paths keep
            // their earlier prefix.
            GameObject previousRoot = ctx.CurrentRoot;
            ctx.CurrentRoot = prefab;
            DumpGameObject(ctx, prefab.transform, 0, includeRenderers);
            ctx.CurrentRoot = previousRoot;
        }

        private static void DumpGameObject(DumpContext ctx, Transform t, int indent, bool includeRenderers)
        {
            StringBuilder sb = ctx.Sb;
            // Two spaces per hierarchy level. A child at depth 3 gets 6 spaces.
            string pad = new string(' ', indent * 2);
            GameObject go = t.gameObject;

            sb.AppendLine($"{pad}+ {go.name}  (activeSelf={go.activeSelf}, layer={LayerMask.LayerToName(go.layer)}({go.layer}), tag={go.tag})");
            sb.AppendLine($"{pad}    localPos=" + V(t.localPosition) + " localRot=" + V(t.localEulerAngles) + " localScale=" + V(t.localScale));

            foreach (Component c in go.GetComponents<Component>())
            {
                // A component whose script cannot load is a null entry here, and it is reported
                // instead of being skipped silently.
                if (!c)
                {
                    sb.AppendLine($"{pad}  * <missing script>");
                    continue;
                }
                // Transform values are already on the line above, so the Transform component is
                // not listed again.
                if (c is Transform)
                    continue;

                sb.AppendLine($"{pad}  * {c.GetType().FullName}");
                string deep = pad + "      ";
                DumpBuiltinComponent(ctx, c, deep, includeRenderers);
                // Only script components get the reflective field dump. Built-in engine components
                // show only what DumpBuiltinComponent prints. The walk starts with follow false,
                // and DumpFields turns it on per field name.
                if (c is MonoBehaviour)
                    DumpFields(ctx, c, c.GetType(), deep, 0, follow: false, "");
            }

            foreach (Transform child in t)
                DumpGameObject(ctx, child, indent + 1, includeRenderers);
        }

        /// <summary>Renderer/mesh/collider/rigidbody/animator/LOD details under each component.</summary>
        private static void DumpBuiltinComponent(DumpContext ctx, Component c, string pad, bool includeRenderers)
        {
            StringBuilder sb = ctx.Sb;
            // The specific renderer cases must come before the general Renderer case, which
            // catches the other renderer kinds. Components that match no case print only their
            // type name.
            switch (c)
            {
                case SkinnedMeshRenderer smr:
                    // Mesh-derived counts fall back to 0 when no mesh is assigned, so a missing
                    // mesh prints verts=0 and never throws.
                    sb.AppendLine($"{pad}enabled={smr.enabled} mesh={Name(smr.sharedMesh)} verts={(smr.sharedMesh ? smr.sharedMesh.vertexCount : 0)} " +
                                  $"subMeshes={(smr.sharedMesh ? smr.sharedMesh.subMeshCount : 0)} rootBone={Name(smr.rootBone)} bones={smr.bones?.Length ?? 0}");
                    if (includeRenderers)
                        DumpMaterials(sb, smr, pad);
                    break;
                case MeshRenderer mr:
                    sb.AppendLine($"{pad}enabled={mr.enabled} shadowCasting={mr.shadowCastingMode}");
                    if (includeRenderers)
                        DumpMaterials(sb, mr, pad);
                    break;
                case Renderer r:
                    sb.AppendLine($"{pad}enabled={r.enabled}");
                    if (includeRenderers)
                        DumpMaterials(sb, r, pad);
                    break;
                case MeshFilter mf:
                    sb.AppendLine($"{pad}mesh={Name(mf.sharedMesh)} verts={(mf.sharedMesh ? mf.sharedMesh.vertexCount : 0)}");
                    break;
                case CapsuleCollider cc:
                    sb.AppendLine($"{pad}trigger={cc.isTrigger} center={V(cc.center)} radius={F(cc.radius)} height={F(cc.height)} dir={cc.direction}");
                    break;
                case SphereCollider sc:
                    sb.AppendLine($"{pad}trigger={sc.isTrigger} center={V(sc.center)} radius={F(sc.radius)}");
                    break;
                case BoxCollider bc:
                    sb.AppendLine($"{pad}trigger={bc.isTrigger} center={V(bc.center)} size={V(bc.size)}");
                    break;
                case MeshCollider mc:
                    sb.AppendLine($"{pad}trigger={mc.isTrigger} convex={mc.convex} mesh={Name(mc.sharedMesh)}");
                    break;
                case Rigidbody rb:
                    sb.AppendLine($"{pad}mass={F(rb.mass)} kinematic={rb.isKinematic} gravity={rb.useGravity}");
                    break;
                case Animator anim:
                    sb.AppendLine($"{pad}controller={Name(anim.runtimeAnimatorController)} avatar={Name(anim.avatar)} applyRootMotion={anim.applyRootMotion}");
                    break;
                case LODGroup lod:
                    LOD[] lods = lod.GetLODs();
                    for (int i = 0; i < lods.Length; i++)
                        sb.AppendLine($"{pad}LOD{i}: screenHeight={F(lods[i].screenRelativeTransitionHeight)} renderers=[{string.Join(", ", lods[i].renderers.Select(Name))}]");
                    break;
                case ParticleSystem ps:
                    sb.AppendLine($"{pad}playOnAwake={ps.main.playOnAwake} loop={ps.main.loop}");
                    break;
            }
        }

        private static void DumpMaterials(StringBuilder sb, Renderer r, string pad)
        {
            // sharedMaterials reads the asset materials without creating per-renderer material
            // instances. Empty slots are printed as null, so indices keep lining up with
            // submeshes.
            Material[] materials = r.sharedMaterials;
            for (int i = 0; i < materials.Length; i++)
            {
                Material m = materials[i];
                if (!m)
                {
                    sb.AppendLine($"{pad}material[{i}] = null");
                    continue;
                }
                Shader shader = m.shader;
                sb.AppendLine($"{pad}material[{i}] = '{m.name}' shader='{(shader ? shader.name : "null")}' renderQueue={m.renderQueue}");
                sb.AppendLine($"{pad}  keywords=[{string.Join(", ", m.shaderKeywords)}]");
                if (!shader)
                    continue;
                int count = shader.GetPropertyCount();
                for (int p = 0; p < count; p++)
                {
                    string name = shader.GetPropertyName(p);
                    int id = shader.GetPropertyNameId(p);
                    ShaderPropertyType type = shader.GetPropertyType(p);
                    string value;
                    // Each property is read with the getter for its declared type. Float and Range
                    // both fall through to GetFloat.
                    switch (type)
                    {
                        case ShaderPropertyType.Color:   value = m.GetColor(id).ToString(); break;
                        case ShaderPropertyType.Vector:  value = m.GetVector(id).ToString(); break;
                        case ShaderPropertyType.Texture:
                            Texture tex = m.GetTexture(id);
                            value = tex ? $"'{tex.name}' ({tex.width}x{tex.height}) scale={m.GetTextureScale(id)} offset={m.GetTextureOffset(id)}" : "null";
                            break;
                        case ShaderPropertyType.Int:     value = m.GetInteger(id).ToString(Inv); break;
                        default:                         value = F(m.GetFloat(id)); break;
                    }
                    sb.AppendLine($"{pad}  {name} ({type}, \"{shader.GetPropertyDescription(p)}\") = {value}");
                }
            }
        }

        private static void DumpHumanoidItems(DumpContext ctx, GameObject go)
        {
            Humanoid humanoid = go.GetComponent<Humanoid>();
            // Only Humanoid characters have item lists. Other creatures add no item section.
            if (!humanoid)
                return;
            List<(string Field, GameObject Item)> items = new List<(string, GameObject)>();

            // Null arrays and destroyed or empty entries are dropped, so every collected item can
            // be read without a null check.
            void Add(string field, IEnumerable<GameObject> list)
            {
                if (list != null)
                    items.AddRange(list.Where(i => i).Select(i => (field, i)));
            }
            Add("m_defaultItems", humanoid.m_defaultItems);
            Add("m_randomWeapon", humanoid.m_randomWeapon);
            Add("m_randomArmor", humanoid.m_randomArmor);
            Add("m_randomShield", humanoid.m_randomShield);
            if (humanoid.m_randomSets != null)
                for (int i = 0; i < humanoid.m_randomSets.Length; i++)
                    Add($"m_randomSets[{i}]", humanoid.m_randomSets[i]?.m_items);

            ctx.Sb.AppendLine();
            ctx.Sb.AppendLine($"----- Humanoid items of {go.name} (attacks/damage live here) -----");
            foreach ((string field, GameObject item) in items)
            {
                ctx.Sb.AppendLine($"  [{field}] {item.name}");
                // Each item becomes the root, so a link found in its ItemDrop fields gets a via
                // path that starts with the item's name. The value is not restored afterwards.
                ctx.CurrentRoot = item;
                ItemDrop itemDrop = item.GetComponent<ItemDrop>();
                if (itemDrop)
                    DumpFields(ctx, itemDrop, itemDrop.GetType(), "      ", 0, follow: false, "");
            }
        }

        private static void DumpFields(DumpContext ctx, object obj, Type type, string pad, int depth, bool follow, string path)
        {
            foreach (FieldInfo field in GetSerializedFields(type))
            {
                object value;
                // A field that throws on read gets an error line, and the rest of the fields are
                // still written.
                try { value = field.GetValue(obj); }
                catch (Exception ex) { ctx.Sb.AppendLine($"{pad}{field.Name} = <error {ex.GetType().Name}>"); continue; }

                // Once a field name matches a hint, follow stays true for everything nested under
                // it. For example, a GameObject at index 2 of a field named m_onDeath is queued
                // with the path ".m_onDeath[2]".
                bool followField = follow || DeathChainFieldHints.Any(h => ContainsCI(field.Name, h));
                DumpValue(ctx, field.Name, value, field.FieldType, pad, depth, followField, path + "." + field.Name);
            }
        }

        private static readonly string[] DeathChainFieldHints = { "death", "ragdoll", "destroy", "remove", "petrif" };

        /// <param name="declaredType">null for elements of collections.</param>
        private static void DumpValue(DumpContext ctx, string label, object value, Type declaredType, string pad, int depth, bool follow, string path)
        {
            StringBuilder sb = ctx.Sb;
            if (value == null)
            {
                sb.AppendLine($"{pad}{label} = null");
                return;
            }

            if (value is Object uo)
            {
                // Destroyed Unity objects are not C# null but test false here, so they print as
                // null like real nulls.
                if (!uo)
                {
                    sb.AppendLine($"{pad}{label} = null");
                    return;
                }
                // Unity objects are never recursed into. They are only named and, when following,
                // queued so they can be dumped as whole prefabs.
                sb.AppendLine($"{pad}{label} = {Name(uo)} ({uo.GetType().Name})");
                if (follow)
                    EnqueueLinked(ctx, uo, path);
                return;
            }

            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal)
            {
                sb.AppendLine($"{pad}{label} = {FormatScalar(value)}");
                return;
            }
            // Engine value types such as Vector3 or Color are written with their own ToString.
            // Lists are excluded so that engine-typed lists still get their elements written.
            if (vt.Namespace == "UnityEngine" && !(value is IList))
            {
                // UnityEngine types such as Vector3 or Color are written with their own ToString.
                sb.AppendLine($"{pad}{label} = {value}");
                return;
            }
            if (value is IList list)
            {
                sb.AppendLine($"{pad}{label} = [{list.Count}]");
                // At the depth limit a list shows only its count.
                if (depth >= MaxFieldDepth)
                    return;
                // At most 64 elements are written. For a list of 70, indices 0 to 63 appear,
                // followed by "... 6 more".
                for (int i = 0; i < list.Count && i < MaxListElements; i++)
                    DumpValue(ctx, $"[{i}]", list[i], null, pad + "  ", depth + 1, follow, $"{path}[{i}]");
                if (list.Count > MaxListElements)
                    sb.AppendLine($"{pad}  ... {list.Count - MaxListElements} more");
                return;
            }

            // The depth limit also stops runaway nesting of serializable classes, including
            // self-referencing ones.
            if (depth >= MaxFieldDepth)
            {
                sb.AppendLine($"{pad}{label} = {vt.Name} {{...}}");
                return;
            }
            sb.AppendLine($"{pad}{label} = {vt.Name}");
            // Any other object is treated as a serializable class or struct and its fields are
            // walked one level deeper.
            DumpFields(ctx, value, vt, pad + "  ", depth + 1, follow, path);
        }

        private static void EnqueueLinked(DumpContext ctx, Object uo, string path)
        {
            GameObject target;
            // Components resolve to their GameObject. Other asset types, such as materials or
            // textures, are never queued.
            switch (uo)
            {
                case GameObject go: target = go; break;
                case Component c: target = c.gameObject; break;
                default: return;
            }
            if (!target || target.transform.parent != null)
                return;   // only prefab roots are interesting
            if (target == ctx.CurrentRoot || ctx.Dumped.Contains(target))
                return;
            if (ctx.CurrentLinkDepth >= MaxLinkedPrefabDepth)
                return;
            // The via text is the current root's name plus the field path, for example
            // "Root.m_onDeath[2]".
            ctx.LinkedQueue.Enqueue((target, ctx.CurrentRoot.name + path, ctx.CurrentLinkDepth + 1));
        }

        private static IEnumerable<FieldInfo> GetSerializedFields(Type type)
        {
            // Base types first (TrollAnim: CharacterAnimEvent: MonoBehaviour).
            List<Type> hierarchy = new List<Type>();
            // The walk stops below MonoBehaviour or object. Reversing the list puts base-class
            // fields first in the output.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                hierarchy.Add(t);
            hierarchy.Reverse();

            foreach (Type t in hierarchy)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Fields marked NonSerialized and generated fields whose names contain '<', such
                // as auto-property backing fields, are skipped.
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.Contains("<"))
                    continue;
                // Only public fields or fields marked with SerializeField are kept, which mirrors
                // which fields Unity serializes.
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    yield return f;
            }
        }

        private static void Section(StringBuilder sb, string title)
        {
            sb.AppendLine(new string('=', 100));
            sb.AppendLine(title);
            sb.AppendLine(new string('=', 100));
        }

        private static string GetPath(Transform t)
        {
            List<string> parts = new List<string>();
            // The path is built from the leaf up to the root and then reversed. A spawner on child
            // B of root A gives "A/B".
            while (t)
            {
                parts.Add(t.name);
                t = t.parent;
            }
            parts.Reverse();
            return string.Join("/", parts);
        }

        private static string GameVersionString()
        {
            return global::Version.GetVersionString(false);
        }

        private static string DisplayName(GameObject go)
        {
            Character c = go.GetComponent<Character>();
            // Returns an empty string when there is no Character or no localization instance yet.
            // Name matches then rely on the prefab name alone.
            if (!c || Localization.instance == null)
                return "";
            return Localization.instance.Localize(c.m_name);
        }

        internal static bool IsGammel(GameObject go)
        {
            return ContainsCI(go.name, "gammel") || ContainsCI(DisplayName(go), "gammel");
        }

        private static bool ContainsCI(string s, string sub)
        {
            // Null-safe and case-insensitive. For example, "ForestTroll" contains "troll".
            return s != null && s.IndexOf(sub, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string Name(Object o)
        {
            return o ? $"'{o.name}'" : "null";
        }

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Writes up to four decimals with the invariant culture: 1.23456 becomes "1.2346" and 2.0
        /// becomes "2".
        /// </summary>
        private static string F(float f) => f.ToString("0.####", Inv);
        private static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)}, {F(v.z)})";

        private static string FormatScalar(object value)
        {
            switch (value)
            {
                case float f: return F(f);
                case string s: return $"\"{s}\"";
                // Other scalars use the invariant culture. Booleans print as True or False, and
                // enums print their member name.
                default: return Convert.ToString(value, Inv);
            }
        }
    }
}
