/*
 * Reads game settings from the JSON text resource Config/appConfig when the class is first used,
 * and keeps each value both in a typed static field and in one of four name-keyed stores chosen by
 * its type. The static field initializers create the serializer and the stores, and then the
 * static constructor calls LoadAll. LoadAll pulls each attribute through a helper for its type and
 * writes both the field and the store entry. The named getters return the fields, while the Lookup
 * and Find methods fetch by name from the store of the requested type. An absent attribute becomes
 * 0, 0.0f, false or null.
 */
using System;
using Collections;
using ni.serialization;
using ni.utils.json;

namespace App.Config
{
    public static class GameSettings
    {
	    /// <summary>
	    /// Static field initializers run in textual order, so this must stay above json, whose
	    /// initializer reads it; if it were moved below, json would be built from a null path.
	    /// </summary>
	    private static readonly ni.utils.str.Str strResPath = ni.utils.str.Str.create("Config/appConfig");
        /// <summary>
        /// Created once during type initialization, and every get*Attr helper queries this same
        /// object; LoadAll never creates a new one.
        /// </summary>
        private static JsonSerializer json = JsonSerializer.createFromTextFile(strResPath, true);


		/// <summary>
		/// The four stores are filled by LoadAll alongside the typed fields, one store per value
		/// type, and each name goes only into the store for the type its helper reads. For example,
		/// WorkerSpeed is in the float store and ShowLevelGuides is in the bool store.
		/// </summary>
		private static readonly KeyedStore<ni.utils.str.Str, int> _intHashMap = new KeyedStore<ni.utils.str.Str, int>();
        private static readonly KeyedStore<ni.utils.str.Str, float> _floatHashMap = new KeyedStore<ni.utils.str.Str, float>();
        private static readonly KeyedStore<ni.utils.str.Str, bool> _boolHashMap = new KeyedStore<ni.utils.str.Str, bool>();
        private static readonly KeyedStore<ni.utils.str.Str, ni.utils.str.Str> _strHashMap = new KeyedStore<ni.utils.str.Str, ni.utils.str.Str>();
			
        private static float _booster_productionspeed_amulet;

        private static int _boosterInfoPopupLifetime;

        private static int _LevelCompletedEventDelay;

        private static int _boosterWoodAmuletTime;

        private static int _OlympicVillageItemMaxLevel;

        /// <summary>
        /// Null when the config has no comment attribute, because getStrAttr returns null in that
        /// case.
        /// </summary>
        private static ni.utils.str.Str _comment;

        private static int _boosterWorkerAddAmuletTime;

        private static int _WorkerIdleTimeAfterJob;

        private static int _achieveTooltipOffsetY;

        private static float _booster_worker_jobspeed;

        private static int _mapInfoPopupOffsetY;

        private static int _boosterWorkerJobspeedAmuletTime;

        private static float _booster_productionspeed;

        private static int _boosterProductionspeedAmuletTime;

        private static int _OlympicVillageAvailableFromLevel;

        private static int _boosterGatherAmuletTime;

        private static int _OlympicVillageItemsAmount;

        private static int _TimeoutBuildingIncome;

        private static int _booster_worker_add_amulet;

        private static bool _ShowLevelGuides;

        private static int _booster_worker_add;

        private static float _booster_runspeed;

        private static float _booster_vehicle_runspeed;

        private static int _maxWorkerIconsToShow;

        private static int _mapInfoPopupHideTimeout;

        private static float _booster_runspeed_amulet;

        private static float _WorkerSpeed;

        private static float _ZeusSpeed;

        private static float _NiobaSpeed;

        /// <summary>
        /// Unlike the other booster speed fields, this one is an int, so its entry sits in
        /// _intHashMap and is found through LookupInt or FindInt, not the float lookups.
        /// </summary>
        private static int _booster_helicopter_runspeed;

        private static float _booster_boat_jobspeed;

        private static float _booster_boat_runspeed;

        private static float _booster_worker_jobspeed_amulet;

        private static int _NewbieMode3StarsExtraTime;

        private static int _boosterHorizontalProgressbarTime;

        private static int _boosterVerticalProgressbarTime;

        private static int _boosterWorkerRunspeedAmuletTime;

        private static float _booster_jobspeed_amulet;

        private static int _boostersCount;

        private static int _mapInfoPopupShowTimeout;

        private static int _boosterJobspeedAmuletTime;

        private static int _boosterStoneAmuletTime;

        private static float _booster_helicopter_jobspeed;

        private static float _booster_vehicle_jobspeed;

        private static int _boosterRunspeedAmuletTime;

        private static int _timeToShowAchieveFoundPopup;

        private static float _CharacterSpeed;

        private static float _booster_jobspeed;

        private static int _timeToBlinkCraftButton;

        /// <summary>
        /// Null when the attribute is absent, as with _comment.
        /// </summary>
        private static ni.utils.str.Str _WorkerMAName;

        private static float _booster_worker_runspeed_amulet;

        private static int _boosterLevelupAmuletTime;

        private static float _booster_worker_runspeed;

        private static int _boosterProduceAmuletTime;

        /// <summary>
        /// Runs once before the first access to any member, after all the static field initializers
        /// above. Any exception thrown while loading, such as bool.Parse rejecting the
        /// ShowLevelGuides text, surfaces as a TypeInitializationException, and every later access
        /// to the class throws again.
        /// </summary>
        static GameSettings()
        {
            LoadAll();
        }

        /// <summary>
        /// Each pair reads one attribute with the helper for its type, stores the result in the
        /// typed field and then puts the same value into the matching store under the same JSON
        /// name. The pairs are independent of each other. LoadAll is public, and a second call
        /// rereads the same serializer object and puts the same keys again, so the store contents
        /// after that depend on how KeyedStore.put treats an existing key.
        /// </summary>
        public static void LoadAll()
        {
			_booster_productionspeed_amulet = getFloatAttr("booster_productionspeed_amulet");
			_floatHashMap.put(ni.utils.str.Str.create("booster_productionspeed_amulet"), _booster_productionspeed_amulet);

			_boosterInfoPopupLifetime = getIntAttr("boosterInfoPopupLifetime");
			_intHashMap.put(ni.utils.str.Str.create("boosterInfoPopupLifetime"), _boosterInfoPopupLifetime);

			_LevelCompletedEventDelay = getIntAttr("LevelCompletedEventDelay");
			_intHashMap.put(ni.utils.str.Str.create("LevelCompletedEventDelay"), _LevelCompletedEventDelay);

			_boosterWoodAmuletTime = getIntAttr("boosterWoodAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterWoodAmuletTime"), _boosterWoodAmuletTime);

			_OlympicVillageItemMaxLevel = getIntAttr("OlympicVillageItemMaxLevel");
			_intHashMap.put(ni.utils.str.Str.create("OlympicVillageItemMaxLevel"), _OlympicVillageItemMaxLevel);

			// A Str setting can be null here, and that null is still put into the store.
			_comment = getStrAttr("comment");
			_strHashMap.put(ni.utils.str.Str.create("comment"), _comment);

			_boosterWorkerAddAmuletTime = getIntAttr("boosterWorkerAddAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterWorkerAddAmuletTime"), _boosterWorkerAddAmuletTime);

			_WorkerIdleTimeAfterJob = getIntAttr("WorkerIdleTimeAfterJob");
			_intHashMap.put(ni.utils.str.Str.create("WorkerIdleTimeAfterJob"), _WorkerIdleTimeAfterJob);

			_achieveTooltipOffsetY = getIntAttr("achieveTooltipOffsetY");
			_intHashMap.put(ni.utils.str.Str.create("achieveTooltipOffsetY"), _achieveTooltipOffsetY);

			_booster_worker_jobspeed = getFloatAttr("booster_worker_jobspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_worker_jobspeed"), _booster_worker_jobspeed);

			_mapInfoPopupOffsetY = getIntAttr("mapInfoPopupOffsetY");
			_intHashMap.put(ni.utils.str.Str.create("mapInfoPopupOffsetY"), _mapInfoPopupOffsetY);

			_boosterWorkerJobspeedAmuletTime = getIntAttr("boosterWorkerJobspeedAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterWorkerJobspeedAmuletTime"), _boosterWorkerJobspeedAmuletTime);

			_booster_productionspeed = getFloatAttr("booster_productionspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_productionspeed"), _booster_productionspeed);

			_boosterProductionspeedAmuletTime = getIntAttr("boosterProductionspeedAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterProductionspeedAmuletTime"), _boosterProductionspeedAmuletTime);

			_OlympicVillageAvailableFromLevel = getIntAttr("OlympicVillageAvailableFromLevel");
			_intHashMap.put(ni.utils.str.Str.create("OlympicVillageAvailableFromLevel"), _OlympicVillageAvailableFromLevel);

			_boosterGatherAmuletTime = getIntAttr("boosterGatherAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterGatherAmuletTime"), _boosterGatherAmuletTime);

			_OlympicVillageItemsAmount = getIntAttr("OlympicVillageItemsAmount");
			_intHashMap.put(ni.utils.str.Str.create("OlympicVillageItemsAmount"), _OlympicVillageItemsAmount);

			_TimeoutBuildingIncome = getIntAttr("TimeoutBuildingIncome");
			_intHashMap.put(ni.utils.str.Str.create("TimeoutBuildingIncome"), _TimeoutBuildingIncome);

			_booster_worker_add_amulet = getIntAttr("booster_worker_add_amulet");
			_intHashMap.put(ni.utils.str.Str.create("booster_worker_add_amulet"), _booster_worker_add_amulet);

			// A missing ShowLevelGuides gives false, but a present value that bool.Parse does not
			// accept throws out of LoadAll.
			_ShowLevelGuides = getBooleanAttr("ShowLevelGuides");
			_boolHashMap.put(ni.utils.str.Str.create("ShowLevelGuides"), _ShowLevelGuides);

			_booster_worker_add = getIntAttr("booster_worker_add");
			_intHashMap.put(ni.utils.str.Str.create("booster_worker_add"), _booster_worker_add);

			_booster_runspeed = getFloatAttr("booster_runspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_runspeed"), _booster_runspeed);

			_booster_vehicle_runspeed = getFloatAttr("booster_vehicle_runspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_vehicle_runspeed"), _booster_vehicle_runspeed);

			_maxWorkerIconsToShow = getIntAttr("maxWorkerIconsToShow");
			_intHashMap.put(ni.utils.str.Str.create("maxWorkerIconsToShow"), _maxWorkerIconsToShow);

			_mapInfoPopupHideTimeout = getIntAttr("mapInfoPopupHideTimeout");
			_intHashMap.put(ni.utils.str.Str.create("mapInfoPopupHideTimeout"), _mapInfoPopupHideTimeout);

			_booster_runspeed_amulet = getFloatAttr("booster_runspeed_amulet");
			_floatHashMap.put(ni.utils.str.Str.create("booster_runspeed_amulet"), _booster_runspeed_amulet);

			_WorkerSpeed = getFloatAttr("WorkerSpeed");
			_floatHashMap.put(ni.utils.str.Str.create("WorkerSpeed"), _WorkerSpeed);

			_ZeusSpeed = getFloatAttr("ZeusSpeed");
			_floatHashMap.put(ni.utils.str.Str.create("ZeusSpeed"), _ZeusSpeed);

			_NiobaSpeed = getFloatAttr("NiobaSpeed");
			_floatHashMap.put(ni.utils.str.Str.create("NiobaSpeed"), _NiobaSpeed);

			// Read with the int helper, so a config value here is parsed as an integer.
			_booster_helicopter_runspeed = getIntAttr("booster_helicopter_runspeed");
			_intHashMap.put(ni.utils.str.Str.create("booster_helicopter_runspeed"), _booster_helicopter_runspeed);

			_booster_boat_jobspeed = getFloatAttr("booster_boat_jobspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_boat_jobspeed"), _booster_boat_jobspeed);

			_booster_boat_runspeed = getFloatAttr("booster_boat_runspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_boat_runspeed"), _booster_boat_runspeed);

			_booster_worker_jobspeed_amulet = getFloatAttr("booster_worker_jobspeed_amulet");
			_floatHashMap.put(ni.utils.str.Str.create("booster_worker_jobspeed_amulet"), _booster_worker_jobspeed_amulet);

			_NewbieMode3StarsExtraTime = getIntAttr("NewbieMode3StarsExtraTime");
			_intHashMap.put(ni.utils.str.Str.create("NewbieMode3StarsExtraTime"), _NewbieMode3StarsExtraTime);

			_boosterHorizontalProgressbarTime = getIntAttr("boosterHorizontalProgressbarTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterHorizontalProgressbarTime"), _boosterHorizontalProgressbarTime);

			_boosterVerticalProgressbarTime = getIntAttr("boosterVerticalProgressbarTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterVerticalProgressbarTime"), _boosterVerticalProgressbarTime);

			_boosterWorkerRunspeedAmuletTime = getIntAttr("boosterWorkerRunspeedAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterWorkerRunspeedAmuletTime"), _boosterWorkerRunspeedAmuletTime);

			_booster_jobspeed_amulet = getFloatAttr("booster_jobspeed_amulet");
			_floatHashMap.put(ni.utils.str.Str.create("booster_jobspeed_amulet"), _booster_jobspeed_amulet);

			_boostersCount = getIntAttr("boostersCount");
			_intHashMap.put(ni.utils.str.Str.create("boostersCount"), _boostersCount);

			_mapInfoPopupShowTimeout = getIntAttr("mapInfoPopupShowTimeout");
			_intHashMap.put(ni.utils.str.Str.create("mapInfoPopupShowTimeout"), _mapInfoPopupShowTimeout);

			_boosterJobspeedAmuletTime = getIntAttr("boosterJobspeedAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterJobspeedAmuletTime"), _boosterJobspeedAmuletTime);

			_boosterStoneAmuletTime = getIntAttr("boosterStoneAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterStoneAmuletTime"), _boosterStoneAmuletTime);

			_booster_helicopter_jobspeed = getFloatAttr("booster_helicopter_jobspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_helicopter_jobspeed"), _booster_helicopter_jobspeed);

			_booster_vehicle_jobspeed = getFloatAttr("booster_vehicle_jobspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_vehicle_jobspeed"), _booster_vehicle_jobspeed);

			_boosterRunspeedAmuletTime = getIntAttr("boosterRunspeedAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterRunspeedAmuletTime"), _boosterRunspeedAmuletTime);

			_timeToShowAchieveFoundPopup = getIntAttr("timeToShowAchieveFoundPopup");
			_intHashMap.put(ni.utils.str.Str.create("timeToShowAchieveFoundPopup"), _timeToShowAchieveFoundPopup);

			_CharacterSpeed = getFloatAttr("CharacterSpeed");
			_floatHashMap.put(ni.utils.str.Str.create("CharacterSpeed"), _CharacterSpeed);

			_booster_jobspeed = getFloatAttr("booster_jobspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_jobspeed"), _booster_jobspeed);

			_timeToBlinkCraftButton = getIntAttr("timeToBlinkCraftButton");
			_intHashMap.put(ni.utils.str.Str.create("timeToBlinkCraftButton"), _timeToBlinkCraftButton);

			_WorkerMAName = getStrAttr("WorkerMAName");
			_strHashMap.put(ni.utils.str.Str.create("WorkerMAName"), _WorkerMAName);

			_booster_worker_runspeed_amulet = getFloatAttr("booster_worker_runspeed_amulet");
			_floatHashMap.put(ni.utils.str.Str.create("booster_worker_runspeed_amulet"), _booster_worker_runspeed_amulet);

			_boosterLevelupAmuletTime = getIntAttr("boosterLevelupAmuletTime");
			_intHashMap.put(ni.utils.str.Str.create("boosterLevelupAmuletTime"), _boosterLevelupAmuletTime);

			_booster_worker_runspeed = getFloatAttr("booster_worker_runspeed");
			_floatHashMap.put(ni.utils.str.Str.create("booster_worker_runspeed"), _booster_worker_runspeed);

			_boosterProduceAmuletTime = getIntAttr("boosterProduceAmuletTime");
			// To add a setting, declare a field, add a pair here that uses the helper matching its
			// type, and add a getter if callers need one.
			_intHashMap.put(ni.utils.str.Str.create("boosterProduceAmuletTime"), _boosterProduceAmuletTime);
		}









		/// <summary>
		/// The getters return the values cached by the last LoadAll and never touch the JSON, so a
		/// missing key shows up as 0, 0.0f, false or null.
		/// </summary>
		public static float GetBoosterProductionspeedAmulet(){
			return _booster_productionspeed_amulet;
		}
		public static int GetBoosterInfoPopupLifetime(){
			return _boosterInfoPopupLifetime;
		}
		public static int GetLevelCompletedEventDelay(){
			return _LevelCompletedEventDelay;
		}
		public static int GetBoosterWoodAmuletTime(){
			return _boosterWoodAmuletTime;
		}
		public static int GetOlympicVillageItemMaxLevel(){
			return _OlympicVillageItemMaxLevel;
		}
		/// <summary>
		/// Can return null when the config lacks the comment attribute.
		/// </summary>
		public static ni.utils.str.Str GetComment(){
			return _comment;
		}
		public static int GetBoosterWorkerAddAmuletTime(){
			return _boosterWorkerAddAmuletTime;
		}
		public static int GetWorkerIdleTimeAfterJob(){
			return _WorkerIdleTimeAfterJob;
		}
		public static int GetAchieveTooltipOffsetY(){
			return _achieveTooltipOffsetY;
		}
		public static float GetBoosterWorkerJobspeed(){
			return _booster_worker_jobspeed;
		}
		public static int GetMapInfoPopupOffsetY(){
			return _mapInfoPopupOffsetY;
		}
		public static int GetBoosterWorkerJobspeedAmuletTime(){
			return _boosterWorkerJobspeedAmuletTime;
		}
		public static float GetBoosterProductionspeed(){
			return _booster_productionspeed;
		}
		public static int GetBoosterProductionspeedAmuletTime(){
			return _boosterProductionspeedAmuletTime;
		}
		public static int GetOlympicVillageAvailableFromLevel(){
			return _OlympicVillageAvailableFromLevel;
		}
		public static int GetBoosterGatherAmuletTime(){
			return _boosterGatherAmuletTime;
		}
		public static int GetOlympicVillageItemsAmount(){
			return _OlympicVillageItemsAmount;
		}
		public static int GetTimeoutBuildingIncome(){
			return _TimeoutBuildingIncome;
		}
		public static int GetBoosterWorkerAddAmulet(){
			return _booster_worker_add_amulet;
		}
		public static bool GetShowLevelGuides(){
			return _ShowLevelGuides;
		}
		public static int GetBoosterWorkerAdd(){
			return _booster_worker_add;
		}
		public static float GetBoosterRunspeed(){
			return _booster_runspeed;
		}
		public static float GetBoosterVehicleRunspeed(){
			return _booster_vehicle_runspeed;
		}
		public static int GetMaxWorkerIconsToShow(){
			return _maxWorkerIconsToShow;
		}
		public static int GetMapInfoPopupHideTimeout(){
			return _mapInfoPopupHideTimeout;
		}
		public static float GetBoosterRunspeedAmulet(){
			return _booster_runspeed_amulet;
		}
		public static float GetWorkerSpeed(){
			return _WorkerSpeed;
		}
		public static float GetZeusSpeed(){
			return _ZeusSpeed;
		}
		public static float GetNiobaSpeed(){
			return _NiobaSpeed;
		}
		public static int GetBoosterHelicopterRunspeed(){
			return _booster_helicopter_runspeed;
		}
		public static float GetBoosterBoatJobspeed(){
			return _booster_boat_jobspeed;
		}
		public static float GetBoosterBoatRunspeed(){
			return _booster_boat_runspeed;
		}
		public static float GetBoosterWorkerJobspeedAmulet(){
			return _booster_worker_jobspeed_amulet;
		}
		public static int GetNewbieMode3StarsExtraTime(){
			return _NewbieMode3StarsExtraTime;
		}
		public static int GetBoosterHorizontalProgressbarTime(){
			return _boosterHorizontalProgressbarTime;
		}
		public static int GetBoosterVerticalProgressbarTime(){
			return _boosterVerticalProgressbarTime;
		}
		public static int GetBoosterWorkerRunspeedAmuletTime(){
			return _boosterWorkerRunspeedAmuletTime;
		}
		public static float GetBoosterJobspeedAmulet(){
			return _booster_jobspeed_amulet;
		}
		public static int GetBoostersCount(){
			return _boostersCount;
		}
		public static int GetMapInfoPopupShowTimeout(){
			return _mapInfoPopupShowTimeout;
		}
		public static int GetBoosterJobspeedAmuletTime(){
			return _boosterJobspeedAmuletTime;
		}
		public static int GetBoosterStoneAmuletTime(){
			return _boosterStoneAmuletTime;
		}
		public static float GetBoosterHelicopterJobspeed(){
			return _booster_helicopter_jobspeed;
		}
		public static float GetBoosterVehicleJobspeed(){
			return _booster_vehicle_jobspeed;
		}
		public static int GetBoosterRunspeedAmuletTime(){
			return _boosterRunspeedAmuletTime;
		}
		public static int GetTimeToShowAchieveFoundPopup(){
			return _timeToShowAchieveFoundPopup;
		}
		public static float GetCharacterSpeed(){
			return _CharacterSpeed;
		}
		public static float GetBoosterJobspeed(){
			return _booster_jobspeed;
		}
		public static int GetTimeToBlinkCraftButton(){
			return _timeToBlinkCraftButton;
		}
		/// <summary>
		/// Can return null when WorkerMAName is absent.
		/// </summary>
		public static ni.utils.str.Str GetWorkerMAName(){
			return _WorkerMAName;
		}
		public static float GetBoosterWorkerRunspeedAmulet(){
			return _booster_worker_runspeed_amulet;
		}
		public static int GetBoosterLevelupAmuletTime(){
			return _boosterLevelupAmuletTime;
		}
		public static float GetBoosterWorkerRunspeed(){
			return _booster_worker_runspeed;
		}
		public static int GetBoosterProduceAmuletTime(){
			return _boosterProduceAmuletTime;
		}







		/// <summary>
		/// Returns 0 when the node or its Value is null. Otherwise it returns whatever
		/// NIMathUtils.TryParse writes to result; for example, a Value of "250" gives 250.
		/// </summary>
		private static int getIntAttr(string attrName)
		{
			JSONNode jSONNode = json.getJSONNode(attrName);
			if (jSONNode == null || jSONNode.Value == null)
			{
				return 0;
			}
			int result;
			// The bool that TryParse returns is discarded, so for unparsable text the result is
			// whatever TryParse assigns on failure; being an out argument, result is always
			// assigned.
			ni.utils.math.NIMathUtils.TryParse(jSONNode.Value, out result);
			return result;
		}

		/// <summary>
		/// Same flow as getIntAttr but with a float result and a 0.0f default; for example, "1.5"
		/// yields 1.5f if TryParse accepts it.
		/// </summary>
		private static float getFloatAttr(string attrName)
		{
			JSONNode jSONNode = json.getJSONNode(attrName);
			if (jSONNode == null || jSONNode.Value == null)
			{
				return 0.0f;
			}
			float result;
			ni.utils.math.NIMathUtils.TryParse(jSONNode.Value, out result);
			return result;
		}

		/// <summary>
		/// Returns false only when the node or its Value is null. Otherwise the text is lower-cased
		/// and passed to bool.Parse, which accepts only true or false, so "TRUE" gives true while
		/// "1" or "yes" throws FormatException.
		/// </summary>
		private static bool getBooleanAttr(string attrName)
		{
			JSONNode jSONNode = json.getJSONNode(attrName);
			if (jSONNode == null || jSONNode.Value == null)
			{
				return false;
			}
			return bool.Parse(jSONNode.Value.ToLower());
		}

		/// <summary>
		/// Returns null rather than an empty Str for a missing attribute, so callers of GetComment,
		/// GetWorkerMAName and the string lookups must handle null.
		/// </summary>
		private static ni.utils.str.Str getStrAttr(string attrName)
		{
			JSONNode jSONNode = json.getJSONNode(attrName);
			if (jSONNode == null || jSONNode.Value == null)
			{
				return null;
			}
			return ni.utils.str.Str.create(jSONNode.Value);
		}

        /// <summary>
        /// Each Lookup method wraps the name in a Str and delegates to the Find method of the same
        /// type. Each Find method reads only its own type's store, so LookupInt("WorkerSpeed") does
        /// not see the float entry. What KeyedStore.at returns for an absent key is decided by
        /// KeyedStore.
        /// </summary>
        public static int LookupInt(string attrName){
			return FindInt(ni.utils.str.Str.create(attrName));
		}

		/// <summary>
		/// A match depends on KeyedStore treating two Str instances created separately from the
		/// same text as equal keys, because LoadAll and this caller each call Str.create on their
		/// own.
		/// </summary>
		public static int FindInt(ni.utils.str.Str attrName){
			return _intHashMap.at(attrName);
		}

		public static float LookupFloat(string attrName){
			return FindFloat(ni.utils.str.Str.create(attrName));
		}

		public static float FindFloat(ni.utils.str.Str attrName){
			return _floatHashMap.at(attrName);
		}

		public static bool LookupBool(string attrName){
			return FindBool(ni.utils.str.Str.create(attrName));
		}

		public static bool FindBool(ni.utils.str.Str attrName){
			return _boolHashMap.at(attrName);
		}

		/// <summary>
		/// Can return null even for a known name, because LoadAll stores getStrAttr's null for an
		/// absent attribute.
		/// </summary>
		public static ni.utils.str.Str LookupString(string attrName){
			return FindString(ni.utils.str.Str.create(attrName));
		}

		public static ni.utils.str.Str FindString(ni.utils.str.Str attrName){
			return _strHashMap.at(attrName);
		}
    }
}
