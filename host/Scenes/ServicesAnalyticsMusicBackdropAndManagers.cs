// The services that live across scenes: analytics, music, backdrop, and the managers' chain
// (UniArmy.ManagersHolderSingleton inits its children one after another, in this order).
using System.Collections.Generic;
using Managers;
using UniArmy;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the services that outlive scenes. Each object that needs its fields set before it
    /// starts is kept inactive while it is built, because Unity does not run Awake or OnEnable on
    /// components of an inactive object until that object is activated.
    /// </summary>
    static partial void ServicesAnalyticsMusicBackdropAndManagers()
    {
        Build.Add<My_GoogleAnalytics>("My_GoogleAnalytics");

        // The music object stays inactive until bg_audio_source is assigned, so BackgroundMusic
        // first runs with its source already set.
        var music = Build.Obj("BackgroundMusic");
        music.SetActive(false);
        var source = music.AddComponent<AudioSource>();
        source.clip = BlankClip("music", 120f);
        source.loop = true;
        source.Play(); // play on awake
        music.AddComponent<BackgroundMusic>().bg_audio_source = source;
        music.SetActive(true);

        var background = Build.Add<SpriteRenderer>("Background").gameObject.AddComponent<Background>();
        background.background_sprites = new[] { BlankSprite("background_1"), BlankSprite("background_2"), BlankSprite("background_3"), BlankSprite("background_4") };

        // The holder stays inactive until every manager, the registered default items and the
        // packs' data are in place; only then is it switched on, which starts the whole chain at
        // once.
        var holder = Build.Obj("Managers");
        holder.SetActive(false);
        var t = holder.transform;
        Build.Add<StorageManager>("StorageManager", t);
        Build.Add<Settings>("Settings", t);
        Build.Add<VersionsManager>("VersionsManager", t);
        Build.Add<GSLoginManager>("GSLoginManager", t);
        // This runs before ItemsManager is added, so each item list is already registered by the
        // time ItemsManager exists. For example, the kind "Helmets" takes the prefab "Helmets_0",
        // sets both its ID and Name to "Helmets_0", and registers a one-item array under
        // "Items/Helmets".
        foreach (var kind in new[] { "Weapons", "Helmets", "Armor", "Skins" })
        {
            var item = Engine.Prefab(kind + "_0").AddComponent<Outfit>(); // each kind's default item
            item.ID = item.Name = kind + "_0";
            Resources.Register("Items/" + kind, new[] { item });
        }
        Build.Add<ItemsManager>("ItemsManager", t);
        // PacksManager starts with an empty list, which PacksManagerData overwrites further down.
        Build.Set(Build.Add<PacksManager>("PacksManager", t), "Packs", new List<PackInfo>());
        var play = Build.Add<AudioSource>("PlaySound", t).gameObject.AddComponent<PlaySound>();
        Build.Set(play, "ClickSound", BlankClip("click", 0.1f));
        Build.Set(play, "CoinsSound", BlankClip("coins", 0.5f));
        Build.Set(play, "NoCoinsSound", BlankClip("no_coins", 0.5f));
        Build.Add<SoundsManager>("SoundsManager", t);
        Build.Add<PrefabsManager>("PrefabsManager", t);
        var popups = Build.Add<PopupsManager>("PopupsManager", t);
        Build.Set(popups, "CoinsPopup", Engine.Prefab("CoinsPopup"));
        Build.Set(popups, "HeadshotPopup", Engine.Prefab("HeadshotPopup"));
        var fade = Build.Add<FadeManager>("FadeManager", t);
        var fadeCanvas = Build.Ui("FadeCanvas", fade.transform).AddComponent<Canvas>();
        Build.Set(fade, "Canvas", fadeCanvas);
        Build.Set(fade, "GunImage", Build.Image("GunImage", fadeCanvas.transform));
        Build.Set(fade, "GunSprites", new[] { BlankSprite("gun") });
        Build.Add<FocusManager>("FocusManager", t);
        Build.Add<Interstitial>("Interstitial", t);
        Build.Add<AnalyticsManager>("AnalyticsManager", t);
        Build.Add<StatisticsManager>("StatisticsManager", t);
        Build.Add<MultiplayerManager>("MultiplayerManager", t);
        Build.Add<LevelsManager>("LevelsManager", t);
        Build.Add<QuestsManager>("QuestsManager", t);
        // The packs are set while the holder is still inactive, which is why the implementation in
        // ServicesAdsAndStore looks up PacksManager with includeInactive set to true.
        PacksManagerData(t);
        // The singleton is added last, and still before activation, so it sees every manager child
        // already in place.
        holder.AddComponent<ManagersHolderSingleton>();
        holder.SetActive(true);
    }

    // PacksManager gets its packs here, before the chain starts.
    static partial void PacksManagerData(Transform managers);

    // Blank placeholders for a sound and a sprite of the scene files.
    static AudioClip BlankClip(string name, float length) { return new AudioClip { name = name, length = length }; }

    static Sprite BlankSprite(string name) { return new Sprite { name = name }; }
}
