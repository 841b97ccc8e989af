/*
 * Builds the scene in code when Host loads "Main". Build makes the adapter object once, then a
 * canvas and an inactive "Prefabs" holder. Next it adds one object under the canvas for each
 * singleton type in the game assembly, plus two listed types, and records each in roots. Fill sets
 * every root's empty public Object fields through Create, which returns the root for any root
 * type, so references point at the scene-wide instance, and recurses into game components.
 * FillLists then sets the lists the game indexes, with fixed counts and names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the game's one scene in code, since the engine's scene files are not part of the
    /// project: a GameObject for each component the game needs, every empty public reference filled
    /// with a new placeholder object named after its field, and the lists the code indexes filled.
    /// Art and sound are blank placeholders with names.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The order of these items sets each item's unlock levels in FillLists.
        /// </summary>
        static readonly string[] Items = { "console", "miniConsoleMana", "miniConsoleMani", "conveyer", "tv", "room" };
        /// <summary>
        /// Fill leaves fields with these names unset.
        /// </summary>
        static readonly HashSet<string> SelfFilled = new HashSet<string> { "currentCard", "currentInvestment", "rectTransform", "rectTrf" };
        static readonly Type[] Adapters = { typeof(FirebaseCloud), typeof(FacebookSocial), typeof(AdMobAd), typeof(FacebookAnalytic), typeof(FirebaseAnalytic) };

        /// <summary>
        /// Replaced on every Build. Create matches its keys by exact type, so a field of a base
        /// type gets a new object and not a root.
        /// </summary>
        static Dictionary<Type, Component> roots;
        /// <summary>
        /// Static, so it stays true across later loads of the scene.
        /// </summary>
        static bool adaptersBuilt;

        public static void Load()
        {
            Host.LoadScene("Main", Build);
        }

        static void Build()
        {
            // The framework adapters live on one object kept across scene loads, so their hooks are
            // registered once.
            if (!adaptersBuilt)
            {
                adaptersBuilt = true;
                var norriLix = new GameObject("NorriLix");
                // This keeps the adapter object through scene loads, so later Builds, which skip
                // creating it, still have it.
                UnityEngine.Object.DontDestroyOnLoad(norriLix);
                foreach (var type in Adapters)
                    norriLix.AddComponent(type);
            }

            var canvas = new GameObject("UICanvas");
            canvas.AddComponent<Canvas>();
            var prefabs = new GameObject("Prefabs");
            // Objects created under this inactive holder are inactive in the hierarchy, so the
            // show command skips them.
            prefabs.SetActive(false);

            Assembly game = typeof(TapScript).Assembly;
            // Sorting by name gives the same creation order on every run.
            var rootTypes = game.GetTypes()
                .Where(t => !t.IsAbstract && IsSingleton(t))
                .Concat(new[] { typeof(NotificationManager), typeof(SpecialAbilitiesController) })
                .OrderBy(t => t.Name).ToList();
            roots = new Dictionary<Type, Component>();
            foreach (var type in rootTypes)
            {
                var go = NewObject(type.Name, canvas);
                roots[type] = go.AddComponent(type);
            }
            // Filling starts only once every root exists, so a reference to any root type links to
            // the root whatever the name order. ToList iterates over a copy of the roots.
            foreach (var root in roots.Values.ToList())
                Fill(root, prefabs);

            FillLists();
        }

        static bool IsSingleton(Type t)
        {
            // Walks the whole base chain, so a subclass of a class deriving from Singleton<X> also
            // counts as a singleton.
            for (var b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                    return true;
            return false;
        }

        static GameObject NewObject(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            // Every created object carries an Animator and a CanvasGroup, so
            // GetComponent<Animator> callers such as ConsoleManager find one.
            go.AddComponent<Animator>();
            go.AddComponent<CanvasGroup>();
            return go;
        }

        /// <summary>
        /// Fills every empty public Object field of a component, recursing into the project's own
        /// components; a field of a scene-wide singleton's type points at that singleton.
        /// </summary>
        static void Fill(Component owner, GameObject prefabs)
        {
            foreach (var field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                // Skips non-Object types, the names in SelfFilled, fields marked HideInInspector
                // or NonSerialized, and fields already set.
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || SelfFilled.Contains(field.Name)
                    || field.IsDefined(typeof(HideInInspector)) || field.IsDefined(typeof(NonSerializedAttribute))
                    || (UnityEngine.Object)field.GetValue(owner) != null)
                    continue;
                // A field ending in "PF", such as "coinPF", gets its object under the prefab
                // holder. Every other field gets it under the owner.
                field.SetValue(owner, Create(type, field.Name, owner, field.Name.EndsWith("PF") ? prefabs : owner.gameObject));
            }
        }

        static UnityEngine.Object Create(Type type, string name, Component owner, GameObject parent)
        {
            // A field of a root type gets the root itself and no new object.
            if (roots.TryGetValue(type, out var root))
                return root;
            if (type == typeof(GameObject))
                return NewObject(name, parent);
            if (!typeof(Component).IsAssignableFrom(type))
            {
                // Other assets (Sprite, AudioClip and so on) come from their parameterless
                // constructor and are named after the field.
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            var go = NewObject(name, parent);
            if (typeof(Transform).IsAssignableFrom(type))
                return go.transform;
            // An Animator or CanvasGroup field reuses the component NewObject already added, not a
            // second one.
            var component = go.GetComponent(type) ?? go.AddComponent(type);
            if (type == typeof(Text))
                go.AddComponent<Outline>();
            if (type.Assembly == typeof(TapScript).Assembly)
                Fill(component, parent);
            return component;
        }

        static T Root<T>() where T : Component
        {
            // Throws KeyNotFoundException unless the last Build made a root of exactly this type.
            return (T)roots[typeof(T)];
        }

        static List<T> Many<T>(Component owner, IEnumerable<string> names) where T : UnityEngine.Object
        {
            // Creates one object per name under the owner's object. For a root type every element
            // is that same root.
            return names.Select(n => (T)Create(typeof(T), n, owner, owner.gameObject)).ToList();
        }

        static IEnumerable<string> Numbered(string name, int count)
        {
            // Numbered("tv", 3) gives tv1, tv2 and tv3.
            return Enumerable.Range(1, count).Select(i => name + i);
        }

        static void FillLists()
        {
            var invest = Root<InvestContoller>();
            invest.investButton = Many<InvestButton>(invest, Numbered("investButton", 12));

            var sound = Root<SoundController>();
            sound.bgmClipList = Many<AudioClip>(sound, Numbered("bgm", 3));
            sound.sfxList = Many<AudioClip>(sound, Enum.GetNames(typeof(SFXType)));
            sound.sfxSourceList = Many<AudioSource>(sound, Numbered("sfxSource", 4));

            var images = Root<ImageSwitchForUpgrade>();
            images.manaConsoleList = Many<Animator>(images, Numbered("manaConsole", 3));
            images.maniConsoleList = Many<Animator>(images, Numbered("maniConsole", 3));
            images.peteConsoleList = Many<ConsoleManager>(images, Numbered("peteConsole", 3));
            images.tvList = Many<GameObject>(images, Numbered("tv", 3));
            images.roomImageList = Many<Sprite>(images, Numbered("room", 3));
            images.doorPartIList = Many<Sprite>(images, Numbered("doorPartI", 3));
            images.doorPartIIList = Many<Sprite>(images, Numbered("doorPartII", 3));

            var conveyer = Root<ConveyerController>();
            conveyer.conveyerList = Many<GameObject>(conveyer, Numbered("conveyer", 3));
            conveyer.animators = Many<Animator>(conveyer, Numbered("conveyerAnimator", 3));

            // "<item>_<level>" for every firmware level that unlocks an item, and a switch button
            // for each item level.
            var unlock = Root<UpgradeFirmWareUnlockPopup>();
            var panel = Root<UpgradePanel>();
            // Cleared first, so each list holds only the entries added here.
            unlock.upgradeFwList.Clear();
            panel.buttons.Clear();
            for (int i = 0; i < Items.Length; i++)
            {
                // An item's level 1 is unlocked from firmware level 1.
                panel.buttons.Add(SwitchButton(panel, Items[i], 1, 1));
                for (int level = 2; level <= 3; level++)
                {
                    // Levels 2 and 3 unlock at multiples of 15. For "tv" (i = 4), level 2 gives
                    // (0·6+5)·15 = 75 and level 3 gives (1·6+5)·15 = 165. The result is 12
                    // sprites, 15 up to 180, and 18 buttons.
                    int unlockLevel = ((level - 2) * Items.Length + i + 1) * 15;
                    unlock.upgradeFwList.Add(new Sprite { name = Items[i] + "_" + unlockLevel });
                    panel.buttons.Add(SwitchButton(panel, Items[i], level, unlockLevel));
                }
            }

            var fortune = Root<FortuneScript>();
            fortune.cardSprList = Many<Sprite>(fortune, new[] { "cardClose", "cardOpen" });
            fortune.rewardSprList = Many<Sprite>(fortune, Enum.GetNames(typeof(FortuneType)));

            var special = Root<SpecialManager>();
            // The field is an array, so the list is converted.
            special.sprList = Many<Sprite>(special, Numbered("special", 2)).ToArray();

            // The decoration config sets both lists, in matching order: one sprite per ItemName
            // and one object per Id.
            var decorations = (Local.GetConfig(typeof(DecorationConfig)) as DecorationConfig).decorations;
            var sprites = Root<SpriteDataManager>();
            sprites.decorationSprList = Many<Sprite>(sprites, decorations.Select(d => d.ItemName));
            var decorate = Root<DecorateController>();
            decorate.decorateObjList = Many<GameObject>(decorate, decorations.Select(d => d.Id));
        }

        static FirmeareButtonSwitch SwitchButton(UpgradePanel panel, string item, int level, int unlockLevel)
        {
            // The button is named item_level, as "tv_2". Create has already filled its references
            // before these fields are set.
            var button = (FirmeareButtonSwitch)Create(typeof(FirmeareButtonSwitch), item + "_" + level, panel, panel.gameObject);
            button.typeButton = item;
            button.level = level;
            button.lvUnlock = unlockLevel;
            return button;
        }
    }
}
