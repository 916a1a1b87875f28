/*
 * Builds a fixed in-memory shop catalogue of four vehicles, each carrying its own consumables and
 * upgrades, and persists each item's purchase level and enabled flag through LocalStorage.
 * Shop.Init must run before any other Shop member, because everything reads the static vehicle
 * list that it creates. Init first adds the vehicles, then copies the consumables into every
 * vehicle and adds the upgrades to one matching vehicle each. After that it selects the stored
 * vehicle and overwrites state from saved strings. ShopVehicleConfig serialises its items as
 * '|'-separated fields, and each ShopItem serialises itself as "buyLevel;enabled".
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop {

    /// <summary>
    /// Index in this list is the vehicle number used by LocalStorage.selectedVehicle and by the
    /// "vehicleConfig"+index save keys, so the order of the setupVehicle calls in Init fixes both.
    /// </summary>
    public static List<ShopVehicleConfig> items_vehicleConfigs;

    public static void Init() {
        Debug.Log("## SHOP INIT");

        items_vehicleConfigs = new List<ShopVehicleConfig>();

        // Vehicles must be added before any catalogue call, since those calls loop over this list
        // and would add nothing to an empty one.
        setupVehicle(0,
                    0,
                    ShopVehicleConfig.eType.rover,
                    "iNameVehicleRover",
                    "ui_hanger_thb_car_rover.png",
                    "iDescriptionVehicleRover");
        setupVehicle(0,
                    25000,
                    ShopVehicleConfig.eType.velocity,
                    "iNameVehicleVelocity",
                    "ui_hanger_thb_car_velocity.png",
                    "iDescriptionVehicleVelocity");
        setupVehicle(0,
                    50000,
                    ShopVehicleConfig.eType.assault,
                    "iNameVehicleAssault",
                    "ui_hanger_thb_car_assault.png",
                    "iDescriptionVehicleAssault");
        setupVehicle(0,
                    100000,
                    ShopVehicleConfig.eType.deluxe,
                    "iNameVehicleDeluxe",
                    "ui_hanger_thb_car_deluxe.png",
                    "iDescriptionVehicleDeluxe");

        // Consumables go into every vehicle as separate ShopItem objects, so each vehicle tracks
        // its own buyLevel and enabled flag for them.
        setupCataloguePush(0,
                    ShopItem.eTypeProduct.cBoostPlus,
                    ShopItem.eType.consumable,
                    250,
                    "iNameUpgradeBoostPlus",
                    "ui_hanger_thb_power_boost.png",
                    "iDescriptionBoostPlus");
        setupCataloguePush(0,
                    ShopItem.eTypeProduct.cCoinMagnet,
                    ShopItem.eType.consumable,
                    250,
                    "iNamePowerupCoinMagnet",
                    "ui_hanger_thb_power_magnet.png",
                    "iDescriptionCoinMagnet");
        setupCataloguePush(0,
                    ShopItem.eTypeProduct.cDriverReviver,
                    ShopItem.eType.consumable,
                    1000,
                    "iNamePowerupDriverReviver",
                    "ui_hanger_thb_power_driverReviver.png",
                    "iDescriptionDriverReviver");
        setupCataloguePush(0,
                    ShopItem.eTypeProduct.cCoinDoubler,
                    ShopItem.eType.consumable,
                    500,
                    "iNamePowerupCoinDoubler",
                    "ui_hanger_thb_power_coinDoubler.png",
                    "iDescriptionCoinDoubler");
        setupCataloguePush(0,
                    ShopItem.eTypeProduct.cHeadStart,
                    ShopItem.eType.consumable,
                    1000,
                    "iNamePowerupHeadStart",
                    "ui_hanger_thb_power_headstart.png",
                    "iDescriptionHeadStart");

        //catalogue items for rover
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.rover, 0,
                    ShopItem.eTypeProduct.upgradeBoost,
                    ShopItem.eType.upgrade,
                    new int[] { 2000, 4000, 8000, 16000, 32000 },
                    "iNameUpgradeBoost",
                    "ui_hanger_thb_upgrade_boost.png",
                    "iDescriptionUpgradeBoost");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.rover, 0,
                    ShopItem.eTypeProduct.upgradeEngine,
                    ShopItem.eType.upgrade,
                    new int[] { 2000, 4000, 8000, 16000, 32000 },
                    "iNameUpgradeEngine",
                    "ui_hanger_thb_upgrade_engine.png",
                    "iDescriptionUpgradeEngine");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.rover, 0,
                    ShopItem.eTypeProduct.upgradeShocks,
                    ShopItem.eType.upgrade,
                    new int[] { 2000, 4000, 8000, 16000, 32000 },
                    "iNameUpgradeShocks",
                    "ui_hanger_thb_upgrade_shocks.png",
                    "iDescriptionUpgradeShocks");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.rover, 0,
                    ShopItem.eTypeProduct.upgradeTyres,
                    ShopItem.eType.upgrade,
                    new int[] { 2000, 4000, 8000, 16000, 32000 },
                    "iNameUpgradeTyres",
                    "ui_hanger_thb_upgrade_tyres.png",
                    "iDescriptionUpgradeTyres");

        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.velocity, 0,
                    ShopItem.eTypeProduct.upgradeBoost,
                    ShopItem.eType.upgrade,
                    new int[] { 3000, 6000, 12000, 24000, 48000 },
                    "iNameUpgradeBoost",
                    "ui_hanger_thb_upgrade_boost.png",
                    "iDescriptionUpgradeBoost");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.velocity, 0,
                    ShopItem.eTypeProduct.upgradeEngine,
                    ShopItem.eType.upgrade,
                    new int[] { 3000, 6000, 12000, 24000, 48000 },
                    "iNameUpgradeEngine",
                    "ui_hanger_thb_upgrade_engine.png",
                    "iDescriptionUpgradeEngine");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.velocity, 0,
                    ShopItem.eTypeProduct.upgradeShocks,
                    ShopItem.eType.upgrade,
                    new int[] { 3000, 6000, 12000, 24000, 48000 },
                    "iNameUpgradeShocks",
                    "ui_hanger_thb_upgrade_shocks.png",
                    "iDescriptionUpgradeShocks");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.velocity, 0,
                    ShopItem.eTypeProduct.upgradeTyres,
                    ShopItem.eType.upgrade,
                    new int[] { 3000, 6000, 12000, 24000, 48000 },
                    "iNameUpgradeTyres",
                    "ui_hanger_thb_upgrade_tyres.png",
                    "iDescriptionUpgradeTyres");

        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.assault, 0,
                    ShopItem.eTypeProduct.upgradeBoost,
                    ShopItem.eType.upgrade,
                    new int[] { 4500, 9000, 18000, 36000, 72000 },
                    "iNameUpgradeBoost",
                    "ui_hanger_thb_upgrade_boost.png",
                    "iDescriptionUpgradeBoost");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.assault, 0,
                    ShopItem.eTypeProduct.upgradeEngine,
                    ShopItem.eType.upgrade,
                    new int[] { 4500, 9000, 18000, 36000, 72000 },
                    "iNameUpgradeEngine",
                    "ui_hanger_thb_upgrade_engine.png",
                    "iDescriptionUpgradeEngine");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.assault, 0,
                    ShopItem.eTypeProduct.upgradeShocks,
                    ShopItem.eType.upgrade,
                    new int[] { 4500, 9000, 18000, 36000, 72000 },
                    "iNameUpgradeShocks",
                    "ui_hanger_thb_upgrade_shocks.png",
                    "iDescriptionUpgradeShocks");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.assault, 0,
                    ShopItem.eTypeProduct.upgradeTyres,
                    ShopItem.eType.upgrade,
                    new int[] { 4500, 9000, 18000, 36000, 72000 },
                    "iNameUpgradeTyres",
                    "ui_hanger_thb_upgrade_tyres.png",
                    "iDescriptionUpgradeTyres");

        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.deluxe, 0,
                    ShopItem.eTypeProduct.upgradeBoost,
                    ShopItem.eType.upgrade,
                    new int[] { 6750, 13500, 27000, 54000, 108000 },
                    "iNameUpgradeBoost",
                    "ui_hanger_thb_upgrade_boost.png",
                    "iDescriptionUpgradeBoost");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.deluxe, 0,
                    ShopItem.eTypeProduct.upgradeEngine,
                    ShopItem.eType.upgrade,
                    new int[] { 6750, 13500, 27000, 54000, 108000 },
                    "iNameUpgradeEngine",
                    "ui_hanger_thb_upgrade_engine.png",
                    "iDescriptionUpgradeEngine");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.deluxe, 0,
                    ShopItem.eTypeProduct.upgradeShocks,
                    ShopItem.eType.upgrade,
                    new int[] { 6750, 13500, 27000, 54000, 108000 },
                    "iNameUpgradeShocks",
                    "ui_hanger_thb_upgrade_shocks.png",
                    "iDescriptionUpgradeShocks");
        setupCataloguePushPerVehicle(ShopVehicleConfig.eType.deluxe, 0,
                    ShopItem.eTypeProduct.upgradeTyres,
                    ShopItem.eType.upgrade,
                    new int[] { 6750, 13500, 27000, 54000, 108000 },
                    "iNameUpgradeTyres",
                    "ui_hanger_thb_upgrade_tyres.png",
                    "iDescriptionUpgradeTyres");

        // Marks the first vehicle as owned (buyLevel -1 means not bought); LoadData runs
        // afterwards and replaces this if a valid saved string exists.
        items_vehicleConfigs[0].shopItem.buyLevel = 0;

        // SetVehicle enables only the selected vehicle, but LoadData below decodes saved enabled
        // flags, which replace these whenever the saved data parses.
        SetVehicle(LocalStorage.selectedVehicle);

        LoadData();
    }

    static void setupVehicle(int lvlRequirement,
            int coinCost,
            ShopVehicleConfig.eType type,
            string translateName,
            string texId,
            string translateIdDescription) {
        items_vehicleConfigs.Add(new ShopVehicleConfig(type, lvlRequirement, coinCost, translateName, texId, translateIdDescription));
    }

    static void setupCataloguePush(int lvlRequirement,
            ShopItem.eTypeProduct typeProduct,
            ShopItem.eType type,
            int coinCost,
            string translateName,
            string texId,
            string translateIdDescription) {

        // Wraps the single price into a one-element array, so upgradeLevelLength is 1 for
        // consumables.
        setupCataloguePush(lvlRequirement, typeProduct, type, new int[] { coinCost }, translateName, texId, translateIdDescription);
    }

    /// <summary>
    /// Adds one upgrade item to the first vehicle whose type matches; if no vehicle has that type,
    /// nothing is added.
    /// </summary>
    static void setupCataloguePushPerVehicle(ShopVehicleConfig.eType typeVehicle,
            int lvlRequirement,
            ShopItem.eTypeProduct typeProduct,
            ShopItem.eType type,
            int[] coinCosts,
            string translateName,
            string texId,
            string translateIdDescription) {
        foreach (ShopVehicleConfig cfg in items_vehicleConfigs) {
            if (cfg.type == typeVehicle) {
                ShopItem sItem = new ShopItem(lvlRequirement, typeProduct, type, coinCosts, translateName, texId, translateIdDescription);
                cfg.Add(sItem);

                break;
            }
        }
    }

    /// <summary>
    /// All copies created by one call share the same coinCosts array instance, because the array is
    /// passed through as is and not copied.
    /// </summary>
    static void setupCataloguePush(int lvlRequirement,
            ShopItem.eTypeProduct typeProduct,
            ShopItem.eType type,
            int[] coinCosts,
            string translateName,
            string texId,
            string translateIdDescription) {

        foreach (ShopVehicleConfig cfg in items_vehicleConfigs) {
            ShopItem sItem = new ShopItem(lvlRequirement, typeProduct, type, coinCosts, translateName, texId, translateIdDescription);
            cfg.Add(sItem);
        }
    }

    public static ShopVehicleConfig vehicleConfig {
        // Throws if Init has not run or if the stored index lies outside 0..3.
        get { return items_vehicleConfigs[LocalStorage.selectedVehicle]; }
    }

    public static ShopVehicleConfig GetVehicleConfig(int nr) {
        return items_vehicleConfigs[nr];
    }

    /// <summary>
    /// Matches by the translated display name, not by the id key, and selects the first vehicle
    /// with that name; when no name matches, the selection is left unchanged.
    /// </summary>
    public static void SetVehicle(ShopItem sItem) {
        string name = sItem.name;

        for (int i = 0; i < items_vehicleConfigs.Count; i++) {
            ShopVehicleConfig cfg = items_vehicleConfigs[i];
            if (cfg.shopItem.name == name) {
                SetVehicle(i);

                break;
            }
        }
    }

    /// <summary>
    /// nr is not checked against the list; when it matches no index, every vehicle item ends up
    /// disabled while the index is still stored.
    /// </summary>
    public static void SetVehicle(int nr) {
        LocalStorage.selectedVehicle = nr;

        for (int i = 0; i < items_vehicleConfigs.Count; i++) {
            ShopVehicleConfig cfg = items_vehicleConfigs[i];
            ShopItem sItem = cfg.shopItem;
            sItem.enabled = (i == nr);
        }
    }

    /// <summary>
    /// Returns a new list, but its elements are the vehicles' own ShopItem objects, so changes to
    /// them affect the shop.
    /// </summary>
    public static List<ShopItem> GetVehicleList() {
        List<ShopItem> list = new List<ShopItem>();

        foreach (ShopVehicleConfig cfg in items_vehicleConfigs) {
            list.Add(cfg.shopItem);
        }

        return list;
    }

    /// <summary>
    /// Writes one string per vehicle under keys "vehicleConfig0" to "vehicleConfig3", following
    /// list order.
    /// </summary>
    public static void SaveData() {
        UiLog.Log("|-- SaveData()", UiLog.eSourceType.iAp);
        for (int i = 0; i < items_vehicleConfigs.Count; i ++) {
            LocalStorage.setVal("vehicleConfig" + i, items_vehicleConfigs[i].stringEncode());
        }
    }

    static void LoadData() {
        UiLog.Log("LoadData()", UiLog.eSourceType.iAp);
        for (int i = 0; i < items_vehicleConfigs.Count; i ++) {

            // A missing key yields an empty string, which splits into one field and fails the
            // field-count check in stringDecode, so defaults stay in place.
            items_vehicleConfigs[i].stringDecode(LocalStorage.getVal("vehicleConfig" + i, string.Empty));
        }
    }
}

public class ShopItem {
    public enum eTypeProduct {
        none,
        upgradeBoost,
        upgradeEngine,
        upgradeShocks,
        upgradeTyres,
        cBoostPlus,
        cCoinDoubler,
        cDriverReviver,
        cHeadStart,
        cCoinMagnet
    }

    public enum eType {
        consumable,
        upgrade,
        vehicle
    }
    public eType type;
    public eTypeProduct typeProduct;

    /// <summary>
    /// Keeps the untranslated name key, while name holds the translated text.
    /// </summary>
    public string id = string.Empty;
    public string name = string.Empty;
    /// <summary>
    /// One price per level; vehicles and consumables get a single-element array.
    /// </summary>
    public int[] coinCosts;
    public int levelRequirement;
    /// <summary>
    /// -1 means not bought; for upgrades, 0..coinCosts.Length-1 is the highest level bought.
    /// </summary>
    public int buyLevel = -1;
    public bool enabled;

    public string texId;

    public string description = string.Empty;

    public ShopItem(int lvlRequirement,
                    eTypeProduct typeProduct,
                    eType type,
                    int[] coinCosts,
                    string translateName,
                    string texId,
                    string translationIdDescription) {
        levelRequirement = lvlRequirement;
        this.type = type;
        this.typeProduct = typeProduct;
        this.coinCosts = coinCosts;
        // Strips every ".png" occurrence, so "ui_hanger_thb_car_rover.png" becomes
        // "ui_hanger_thb_car_rover".
        this.texId = texId.Replace(".png", string.Empty);

        id = translateName;
        name = Translate.Get(translateName);
        description = Translate.Get(translationIdDescription);
    }

    public int upgradeLevelLength {
        get { return coinCosts.Length; }
    }

    /// <summary>
    /// Fraction for a progress display; for example an upgrade with five costs and buyLevel 2 gives
    /// (2+1)/5 = 0.6, and buyLevel 4 gives 1.
    /// </summary>
    public float upgradeLevelPercentage {
        get {
            if (buyLevel == -1) {
                return 0;
            }

            // Owned consumables and vehicles have no tiers and count as complete.
            if (type == eType.consumable || type == eType.vehicle) {
                return 1;
            }

            return (buyLevel + 1f) / upgradeLevelLength;
        }
    }

    /// <summary>
    /// Produces "buyLevel;enabled", for example "-1;False" for an unbought, disabled item, since
    /// bool.ToString gives "True" or "False".
    /// </summary>
    public string StringEncode() {
        string s = string.Empty;
        s += buyLevel.ToString() + ";";
        s += enabled.ToString();
        return s;
    }

    public void StringDecode(string s) {
        string[] ss = s.Split(';');
        // Any field count other than two leaves the item unchanged; int.Parse and bool.Parse throw
        // on malformed contents instead of skipping them.
        if (ss.Length == 2) {
            buyLevel = int.Parse(ss[0]);
            enabled = bool.Parse(ss[1]);
        }
    }
}

/// <summary>
/// Groups one vehicle's own purchasable entry with the consumables and upgrades bought for it, and
/// encodes all their state into one string.
/// </summary>
public class ShopVehicleConfig {
    public enum eType {
        rover,
        velocity,
        assault,
        deluxe
    }
    /// <summary>
    /// The vehicle itself as a purchasable item; it is kept outside items so GetItems never returns
    /// it.
    /// </summary>
    public ShopItem shopItem;
    public eType type;
    /// <summary>
    /// Insertion order defines field positions in the saved string, so reordering or inserting
    /// catalogue calls in Shop.Init misaligns previously saved data.
    /// </summary>
    private List<ShopItem> items = new List<ShopItem>();

    public ShopVehicleConfig(eType type,
                        int lvlRequirement,
                        int coinCost,
                        string translateIdName,
                        string texId,
                        string translateIdDescription) {
        this.type = type;
        // Vehicles use typeProduct none and wrap their single price in a one-element array.
        shopItem = new ShopItem(lvlRequirement, ShopItem.eTypeProduct.none, ShopItem.eType.vehicle, new int[] {coinCost}, translateIdName, texId, translateIdDescription);
    }

    public void Add(ShopItem sItem) {
        items.Add(sItem);
    }

    /// <summary>
    /// Returns a new filtered list in insertion order; the items themselves are shared, not copied.
    /// </summary>
    public List<ShopItem> GetItems(ShopItem.eType type) {
        List<ShopItem> l = new List<ShopItem>();

        foreach (ShopItem i in items) {
            if (i.type == type) {
                l.Add(i);
            }
        }
        return l;
    }

    /// <summary>
    /// Like GetItems, but also drops items whose enabled flag is false.
    /// </summary>
    public List<ShopItem> GetItemsActive(ShopItem.eType type) {
        List<ShopItem> l = new List<ShopItem>();

        foreach (ShopItem i in items) {
            if (i.type == type && i.enabled) {
                l.Add(i);
            }
        }
        return l;
    }

    public void stringDecode(string s) {
        int c;
        string[] ss = s.Split('|');
        // Requires exactly one field per item plus one for the vehicle; with five consumables and
        // four upgrades per vehicle that is 10 fields, otherwise nothing is decoded.
        if (ss.Length == items.Count + 1) {
            for (c = 0; c < items.Count; c ++) {
                items[c].StringDecode(ss[c]);
            }
            // The vehicle's own state is always the last field, matching stringEncode.
            shopItem.StringDecode(ss[ss.Length - 1]);
        }
    }

    /// <summary>
    /// For two items the result looks like "a|b|v", where v is the vehicle item's encoding; with no
    /// items it is "|v", which splits into two fields and still fits the Count+1 check.
    /// </summary>
    public string stringEncode() {
        int c;
        string s = string.Empty;
        for (c = 0; c < items.Count; c ++) {
            s += items[c].StringEncode();
            //separator
            if (c < items.Count - 1) {
                s += "|";
            }
        }
        s += "|";
        s += shopItem.StringEncode();
        
        return s;
    }
}
