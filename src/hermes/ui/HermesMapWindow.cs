/*
 * Drives the level selection map. It has a scrollable background with one button per level, a play
 * button, two bonus buttons with unlock rules, a faith-in-gods counter and a passed-levels
 * caption. onCreated builds all of these, centers the scroll on the level to play and wires hover
 * popups that follow their button on each update. The three popups and the popup anchor are
 * static, so they are created once, reused by later map windows, and hidden on each creation and
 * destroy. A tutorial variable listener blocks the bonus popups while the variable is positive.
 */
using System;
using App.Config;
using hermes.logic;
using ni.camera;
using ni.events;
using ni.game.based;
using ni.game.based.text;
using ni.game.based.ui;
using ni.game.logic;
using ni.animation.mesh;
using ni.ui;
using ni.utils.str;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using ni.utils.calc;
using ni.utils.math;


//##############################################################################

namespace hermes.ui
{
    //--------------------------------------------------------------------------

    public class HermesMapWindowFabric : BaseObjectFabric<HermesMapWindow>
    {
        public HermesMapWindowFabric() : base(false, true)
        {
        }
    }

    //--------------------------------------------------------------------------

    public class HermesMapWindow : MapWindow
    {
        //--------------------------------------------------------------------------

        private static readonly Str PASSED_LEVELS = Str.create("%PASSED_LEVELS%");
        /// <summary>
        /// Shared with onUpdateEvent. It is true when the hovered level button shows the special
        /// icon, which lifts its popup by 0.7.
        /// </summary>
        private static bool isHermesButton = false;

        private BaseObject myBackMap;
        private Str myMapIconOpen = Str.create("mapico0");
        private Str myMapIconLocked = Str.create("mapico1");
        private static readonly Str str_highlightName = Str.create("mapselector");
        private static readonly Str str_hermesMapIco = Str.create("mapico2");
        private FaithInGodsPanel myFaithInGodsPanel;
        private Multiline myButtonsBack0;
        private TextObjectTMP myInfoText;
        /// <summary>
        /// Cleared while the tutorial variable is positive, which keeps the bonus button popups
        /// hidden on hover.
        /// </summary>
        private bool myIsBonusButtonInfoPopupShowEnabled = true;

        protected override Str mapIconOpen
        {
            get
            {
                return myMapIconOpen;
            }
        }

        protected override Str mapIconLocked
        {
            get
            {
                return myMapIconLocked;
            }
        }

        protected override string mapIconName
        {
            get
            {
                return "mapbtn";
            }
        }

        /// <summary>
        /// These popups are static, so they outlive this window. They are created by the first
        /// onCreated and only hidden afterwards.
        /// </summary>
        private static BonusButtonInfoPopup myOlympicVillageButtonInfoPopup;
        private static BonusButtonInfoPopup myCollectionButtonInfoPopup;
        protected static MapInfoPopup myMapInfoPopup;
        /// <summary>
        /// Holds the transform of the last hovered level button. onUpdateEvent reads it so the map
        /// popup follows that button.
        /// </summary>
        private static Transform myTransformForPopup;

        protected override void onCreated()
        {
            base.onCreated();

            MeshAnimatorObject backMap = getChildByName<MeshAnimatorObject>("BackMap");
            if (backMap != null) {
                setLayerScrollable(backMap, 25.6f, 20.48f);
            }

            // BackMap is kept as the parent for the level highlight entity created in
            // setLevelButtonState.
            myBackMap = getChildByName<BaseObject>("BackMap");

            myButtonsBack0 = getChildByName<Multiline>("ButtonsBack0");
            myInfoText = getChildByName<TextObjectTMP>("InfoText");

            myFaithInGodsPanel = GameServices.windowManager
                .createAsControl<FaithInGodsPanel>("LevelFaithInGodsPanel");
            myFaithInGodsPanel.loadFromFile(HermesStrings.str_LevelFaithInGodsPanelPath);
            addChild(myFaithInGodsPanel, new Vector3(0, 0, -0.4f));
            // Null is passed to getFaithInGodsAmount. The formatted integer is set only here, at
            // creation.
            int faithInGodsAmount = HermesLogicHelper.getFaithInGodsAmount(null);
            myFaithInGodsPanel.setFaithInGodsValue(StringUtils.formatInt(faithInGodsAmount));
            myFaithInGodsPanel.setPosition();

            setLogoPosition();

            HermesUIHelper.setMapBottomPanelPositionAndSize(myButtonsBack0, myInfoText);

            // This runs only for the first map window, and later windows reuse the static
            // instance.
            if(myMapInfoPopup == null)
            {
                myMapInfoPopup = createObject<MapInfoPopup>();
                myMapInfoPopup.initialize(GameSettings.GetMapInfoPopupShowTimeout(), GameSettings.GetMapInfoPopupHideTimeout()
                    , 0.25f);
                GameServices.safe_addChild(myMapInfoPopup);
            }

            // The popup is hidden even when reused, so a popup left showing by a previous window
            // does not carry over.
            myMapInfoPopup.hidePopup(true);

            if(myOlympicVillageButtonInfoPopup == null)
            {
                myOlympicVillageButtonInfoPopup = createObject<BonusButtonInfoPopup>();
                myOlympicVillageButtonInfoPopup.name = "OlympicVillageButtonInfoPopup";
                myOlympicVillageButtonInfoPopup.initialize(GameSettings.GetMapInfoPopupShowTimeout()
                    , GameSettings.GetMapInfoPopupHideTimeout()
                    , 0.25f);
                GameServices.safe_addChild(myOlympicVillageButtonInfoPopup);
            }
            myOlympicVillageButtonInfoPopup.hidePopup(true);

            if(myCollectionButtonInfoPopup == null)
            {
                myCollectionButtonInfoPopup = createObject<BonusButtonInfoPopup>();
                myCollectionButtonInfoPopup.name = "CollectionButtonInfoPopup";
                myCollectionButtonInfoPopup.initialize(GameSettings.GetMapInfoPopupShowTimeout()
                    , GameSettings.GetMapInfoPopupHideTimeout()
                    , 0.25f);
                GameServices.safe_addChild(myCollectionButtonInfoPopup);
            }
            myCollectionButtonInfoPopup.hidePopup(true);

            // Reset for each new window, since both the play button and the level hovers check
            // this flag.
            myIsPlayButtonPressed = false;

            initBack();

            string passedLevel = GameServices.locale.get(PASSED_LEVELS);
            // The localized text gets the passed count as {0} and the level total as {1}, which
            // uses the extra-level count in extra mode. For example, 12 passed of 40 levels fills
            // {0}=12 and {1}=40.
            passedLevel = string.Format(passedLevel, 
                StringUtils.formatAsInt(LogicHelper.getPassedLevelsCount())
                , (LogicHelper.isExtraMode() 
                    ? AppConfig.getExtraLevelsCount() 
                    : AppConfig.getLevelsCount()).ToString());
            myInfoText.setTextAsIs(passedLevel);

            // This must be set before the level buttons are visited, because setLevelButtonState
            // locks every level above it.
            myFirstNotPassedLevel = LogicHelper.getFirstNotPassedLevel();

            forEachChildren<NIButtonMesh>(child =>
            {
                // Only children whose names start with PlayLevelButton are treated as level
                // buttons.
                if (child.name.StartsWith("PlayLevelButton"))
                {
                    setLevelButtonState(child);
                }

                return true;
            });

            var playButton = getChildByName<NIButtonMesh>("PlayButton");
            if (playButton != null)
            {
                playButton.addListener(btn =>
                {
                    // The first press sets the flag, locks all buttons and starts the level. Later
                    // presses do nothing.
                    if (!myIsPlayButtonPressed)
                    {
                        myIsPlayButtonPressed = true;

                        lockAllButtons();

                        (GameServices.getBootManager() as HermesBootManager).playLevel(LogicHelper.getLevelToPlay().ToString());
                    }
                });
            }


            setupOlympicVillageButton();
            setupCollectionButton();

            var tutorialVar = GameServices.logicManager.getVariable(SystemStrings.str_IsTutorialActive);
            // The listener id is kept so the destroy handler can detach this listener.
            var tutorialVarListenerId = 
                tutorialVar.addValueListener((calcVar, oldValue, newValue) =>
                {
                    // Any positive value closes all three popups at once and stops the bonus
                    // popups from appearing. Zero or a negative value enables them again. The
                    // level popup does not check this flag.
                    if(TypeConvert.asFloat(newValue) > 0)
                    {
                        myMapInfoPopup.hidePopup(true);
                        myOlympicVillageButtonInfoPopup.hidePopup(true);
                        myCollectionButtonInfoPopup.hidePopup(true);
                        myIsBonusButtonInfoPopupShowEnabled = false;
                    }
                    else
                    {
                        myIsBonusButtonInfoPopupShowEnabled = true;
                    }
                });
            // On destroy, the shared popups are hidden so they do not stay on screen after this
            // window, and the tutorial listener is removed.
            addDestroyHandler(() =>
            {
                myMapInfoPopup.hidePopup(true);
                myOlympicVillageButtonInfoPopup.hidePopup(true);
                myCollectionButtonInfoPopup.hidePopup(true);
                tutorialVar.removeValueListener(tutorialVarListenerId);
            });
        }
        //--------------------------------------------------------------------------
        private void setupCollectionButton()
        {
            var collectionButton = 
                getChildByName<NIButtonMesh>("CollectibleWindowButton");
            if (collectionButton != null)
            {
                // The collection unlocks with cheat level unlock, extra mode, or a first unpassed
                // level of at least 3. For example, first unpassed level 2 disables the button and
                // 3 enables it. The result is computed once and captured by the handlers below.
                bool isCollectionAvailable = false;
                if (AppConfig.isCheatLevelUnlock())
                {
                    isCollectionAvailable = true;
                }
                else if (LogicHelper.isExtraMode())
                {
                    isCollectionAvailable = true;
                }
                else if (3 <= LogicHelper.getFirstNotPassedLevel())
                {
                    isCollectionAvailable = true;
                }

                collectionButton.setEnabled(isCollectionAvailable);

                // Hovering locks map scrolling even when the popup is suppressed. The popup text
                // depends on the unlock state, and the popup is placed 2 below the button.
                collectionButton.addOnHoverEnterDelegate(() =>
                {
                    setScrollLocked(true);

                    if(myIsBonusButtonInfoPopupShowEnabled)
                    {
                        myCollectionButtonInfoPopup.setTexts(isCollectionAvailable ? "%collection_title%" : "%collection_unavailable%");
                        Vector3 collectionButtonPosition = collectionButton.transform.position;
                        myCollectionButtonInfoPopup.showPopup(new Vector3(
                            collectionButtonPosition.x,
                            collectionButtonPosition.y - 2, 
                            collectionButtonPosition.z));
                    }
                });
                // Leaving always unlocks scrolling and hides the popup, even if none was shown.
                collectionButton.addOnHoverLeaveDelegate(() =>
                {
                    setScrollLocked(false);
                    myCollectionButtonInfoPopup.hidePopup();
                });

                // After any additional map window closes, the button takes its unlock state again.
                this.listenEvents<AdditionalMapWindowClosedEvent>(evt =>
                {
                    collectionButton.setEnabled(isCollectionAvailable);
                });
            }
        }
        
        //--------------------------------------------------------------------------
        private void setupOlympicVillageButton()
        {
            var olympicVillageButton =
                getChildByName<NIButtonMesh>("OlympicVillageButton");
            if (olympicVillageButton != null)
            {
                // This uses the same rule as the collection button, but the level threshold comes
                // from GameSettings. For example, threshold 5 with first unpassed level 4 keeps
                // the button disabled.
                bool isOlympusAvailable = false;
                if (AppConfig.isCheatLevelUnlock())
                {
                    isOlympusAvailable = true;
                }
                else if (LogicHelper.isExtraMode())
                {
                    isOlympusAvailable = true;
                }
                else if (GameSettings.GetOlympicVillageAvailableFromLevel() <= LogicHelper.getFirstNotPassedLevel())
                {
                    isOlympusAvailable = true;
                }

                olympicVillageButton.setEnabled(isOlympusAvailable);

                olympicVillageButton.addOnHoverEnterDelegate(() =>
                {
                    setScrollLocked(true);

                    if(myIsBonusButtonInfoPopupShowEnabled)
                    {
                        myOlympicVillageButtonInfoPopup.setTexts(isOlympusAvailable ? "%olympic_village%" : "%olympic_village_unavailable%");
                        Vector3 olympicVillageButtonPosition = olympicVillageButton.transform.position;
                        myOlympicVillageButtonInfoPopup.showPopup(new Vector3(
                            olympicVillageButtonPosition.x,
                            olympicVillageButtonPosition.y - 2, 
                            olympicVillageButtonPosition.z));
                    }
                });
                olympicVillageButton.addOnHoverLeaveDelegate(() =>
                {
                    setScrollLocked(false);
                    myOlympicVillageButtonInfoPopup.hidePopup();
                });

                // Each time a UI window finishes loading, an unlocked button gets a new tween on
                // its mesh animator. A locked button gets none.
                this.listenEvents<UIWindowLoadedEvent>(evt =>
                {
                    if (olympicVillageButton != null && isOlympusAvailable)
                    {
                        MeshAnimator olympusMeshAnimator = olympicVillageButton.myMeshAnimator;
                        var tween = TweenFactoryProvider.getTween(olympusMeshAnimator, false);
                        TweenUtils.addTween(tween);

                        // When the button is destroyed, the tween is set backward and destroyed,
                        // but only while the animator is still alive.
                        olympicVillageButton.addDestroyHandler(() =>
                        {
                            if (olympusMeshAnimator.isAlive())
                            {
                                tween.setForward(false);
                                tween.destroy(false);
                            }
                        });
                    }
                });
            }

        }

        protected override void setLevelButtonState(NIButtonMesh b)
        {
            base.setLevelButtonState(b);
            // This strips the 15-character "PlayLevelButton" prefix, so "PlayLevelButton12" gives
            // 12. A suffix that does not parse leaves levelNum at 0, and the button keeps the
            // state the base class gave it.
            string s = b.name.Substring(15);
            int levelNum = 0;
            int.TryParse(s, out levelNum);

            if (levelNum > 0)
            {
                // The level to play keeps its original mesh on a child clone that has no hover
                // collider, while the button itself switches to the special icon. The clone copies
                // each state change of its parent.
                if (levelNum == myLevelToPlay)
                {
                    NIButtonMesh cloneButton = createObject<NIButtonMesh>();
                    cloneButton.setMesh(b.getResName());
                    cloneButton.clearHoverCollider();
                    b.setMesh(str_hermesMapIco);

                    b.addChild(cloneButton, new Vector3(0, 0, 0.001f));

                    b.addOnSetStateDelegate(
                        (previousState, currentState) => { cloneButton.setState(currentState); });

                    // The highlight entity is created through the job processor with zero delay
                    // rather than inline. It plays idle0 without looping and is parented to the
                    // back map at the button position offset by (-0.02, -0.45, +0.001). It is then
                    // scaled to 1.2.
                    GameServices.jobProcessor.invoke(0, () =>
                        {
                            var e = EELevelObject.createEntityForAnimator(str_highlightName,
                                SystemStrings.str_idle0, null, SequenceSwitchType.Normal);
                            e.get<Components.AnimatorComponent>(Components.AnimatorComponent.index).setLooped(false);

                            var bTransformComponent = b.TransformDataComponent;
                            var transformComponent = e.get<Components.TransformDataComponent>(Components.TransformDataComponent.index);
                            myBackMap.addChild(transformComponent.getTransform(),
                                new Vector3(bTransformComponent.x - 0.02f, bTransformComponent.y - 0.45f,
                                    bTransformComponent.z + 0.001f));

                            e.get<Components.TransformDataComponent>(Components.TransformDataComponent.index).setScale(1.2f, 1.2f);
                        }, "highlight button", false, 0);
                }
                else if (levelNum > myFirstNotPassedLevel)
                {
                    // Levels beyond the first unpassed one are locked unless both cheat flags are
                    // on, so with only one flag set the button still locks. Locking disables the
                    // button and hides its title text and star icon when they exist.
                    if(!AppConfig.isCheatLevelUnlock() || !AppConfig.isCheatAdLevelUnlock())
                    {
                        b.setMesh(mapIconLocked);
                        b.setEnabled(false);
                        b.getChildByName("PlayLevelText" + EELevelObject.getLevelTitle(levelNum).ToString())?.setActive(false);
                        b.getChildByName("starsIcon")?.setActive(false);
                    }
                }

                // On hover, the popup is hidden first. Then, unless play was pressed, it is filled
                // for this level and the button transform is stored for onUpdateEvent.
                b.addOnHoverEnterDelegate(() =>
                {
                    myMapInfoPopup.hidePopup(true);
                    if(!myIsPlayButtonPressed)
                    {
                        myMapInfoPopup.setTexts(levelNum);
                        myTransformForPopup = b._sys_transform;
                        Vector3 pos = b._sys_transform.position;
                        // The special icon marks the level to play, and its popup sits 0.7 higher.
                        // The popup z is fixed at 100 in both cases.
                        isHermesButton = str_hermesMapIco == b.getResName();
                        if (isHermesButton)
                        {
                            myMapInfoPopup.showPopup(new Vector3(pos.x, pos.y + 0.7f, 100));
                        }
                        else
                        {
                            myMapInfoPopup.showPopup(new Vector3(pos.x, pos.y, 100));
                        }
                    }
                });
                b.addOnHoverLeaveDelegate(() =>
                {
                    myMapInfoPopup.hidePopup();
                });
            }
        }

        //--------------------------------------------------------------------------
        protected override void setStars(NIButtonBaseMesh button, int levelNum)
        {
            // The star count is read from a profile key built from the level pack and the level
            // number. For example, pack P and level 4 give "P_STARS_LEVEL_4". The count is used
            // directly as the star icon's frame index.
            int starsCount = GameServices.userProfile.getIntValue(GameServices.getLevelsPack() + "_STARS_LEVEL_" + levelNum);

            MeshAnimatorObject starsObj = button.getChildByName<MeshAnimatorObject>("starsIcon");
            if (starsObj != null)
            {
                starsObj.setFrame(starsCount);
            }
        }

        protected override void setLogoPosition()
        {
            HermesUIHelper.setLogoPosition(getLogo());
        }

        /// <summary>
        /// A screen size change re-runs the panel layouts and centers the scroll on the level to
        /// play again.
        /// </summary>
        protected override void onChangeScreenSize(Events.ScreenSizeChangedEvent evt)
        {
            base.onChangeScreenSize(evt);
            myFaithInGodsPanel.setPosition();
            HermesUIHelper.setMapBottomPanelPositionAndSize(myButtonsBack0, myInfoText);
            initBack();
        }

        protected override void onUpdateEvent()
        {
            base.onUpdateEvent();
            
            // While the map popup is visible, it is moved to the hovered button on each update,
            // using the same offsets as on hover and passing the camera's horizontal bounds.
            if (myMapInfoPopup != null && myMapInfoPopup.isActiveDeeply())
            {
                Vector3 pos = myTransformForPopup.position;
                if (isHermesButton)
                {
                    myMapInfoPopup.setPosition(new Vector3(pos.x, pos.y + 0.7f, 100), CameraUtils.getMinX(),
                        CameraUtils.getMaxX());
                }
                else
                {
                    myMapInfoPopup.setPosition(new Vector3(pos.x, pos.y, 100), CameraUtils.getMinX(),
                        CameraUtils.getMaxX());
                }
            }
        }

        private void initBack()
        {
            // The scroll moves so the level-to-play button lands at the layer origin, by negating
            // the button's local position. For example, a button at (3.2, -1.5) gives (-3.2, 1.5).
            // Without such a button, the layer returns to (0, 0).
            int levelNum = LogicHelper.getLevelToPlay();
            var startButton = getChildByName<NIButtonMesh>("PlayLevelButton" + levelNum.ToString());
            if (startButton != null)
            {
                setScrollableLayerPosition( -startButton.transform.localPosition.x, -startButton.transform.localPosition.y );
            }
            else
            {
                setScrollableLayerPosition(0, 0);
            }
        }
    }

    /// <summary>
    /// This event carries no data, so only its type matters to listenEvents.
    /// </summary>
    public class AdditionalMapWindowClosedEvent : AbstractEvent
    {
    }
}
