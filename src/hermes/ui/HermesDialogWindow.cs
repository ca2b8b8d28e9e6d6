/*
 * Shows one frame of a scripted conversation. The frame has a background, up to two character
 * portraits with name plates, and a single text box that moves toward the side that is speaking.
 * onCreated finds the children and caches them in the fields, so initialize relies on it having
 * run first. initialize reads a DialogFrame, shows or hides each side, fills the text and calls
 * setSpeaker to mark the speaker. The only animation is the text box move, kept in myTextBoxTween
 * so that destroyTweens and isAnyTweenWorking can act on it.
 */
using App.Config;
using ni.animation;
using ni.animation.mesh;
using ni.camera;
using ni.game.based;
using ni.game.based.text;
using ni.game.briefings;
using ni.ui;
using ni.utils.math;
using ni.utils.str;
using UnityEngine;

//##############################################################################

namespace hermes.ui
{
    //--------------------------------------------------------------------------

    public class HermesDialogWindow : BaseDialogWindow
    {
        private MeshAnimatorObject myBackScreen;
        /// <summary>
        /// Unlike the background, these portraits are used by initialize and the set*Res and
        /// set*Active methods without null checks, so Character0 and Character1 must exist as
        /// children.
        /// </summary>
        private MeshAnimatorObject myLeftCharacter;
        private MeshAnimatorObject myRightCharacter;
        private TextObjectTMP myDialogText;
        private Multiline myTextBox;
        /// <summary>
        /// Holds the text box move that is running, if any. It is replaced each time new text
        /// arrives with tweening on.
        /// </summary>
        private Tween myTextBoxTween;
        private MeshAnimator myLeftCharacterBack;
        private MeshAnimator myRightCharacterBack;
        private TextObjectTMP myLeftCharacterName;
        private TextObjectTMP myRightCharacterName;
        /// <summary>
        /// These are the text box x targets. A left speaker's text goes to rightBoxX (-6.13) and a
        /// right speaker's text goes to leftBoxX (-4.25). The box's y and z are kept as they are.
        /// </summary>
        private const float rightBoxX = -6.13f;
        private const float leftBoxX = -4.25f;

        //======================================================================
        protected override void onCreated()
        {
            base.onCreated();

            // FogSprite is fetched and hidden without a null check, so the dialog layout must
            // contain it.
            getChildByName<BaseObject>("FogSprite").setActive(false);

            myBackScreen = getChildByName<MeshAnimatorObject>("BackScreen");
            // The back screen is optional, and setBackRes checks it for null again.
            if (myBackScreen != null) {
                myBackScreen.myMeshAnimator.setDarken(false, false);
            }

            myLeftCharacter = getChildByName<MeshAnimatorObject>("Character0");
            myRightCharacter = getChildByName<MeshAnimatorObject>("Character1");

            myDialogText = getChildByName<TextObjectTMP>("DialogText");
            myTextBox = getChildByName<Multiline>("TextBox");

            myLeftCharacterBack = getChildByName<MeshAnimator>("LeftCharacterBack");

            myRightCharacterBack = getChildByName<MeshAnimator>("RightCharacterBack");

            myLeftCharacterName = getChildByName<TextObjectTMP>("LeftCharacterName");

            myRightCharacterName = getChildByName<TextObjectTMP>("RightCharacterName");

            // This is the first placement of the skip button. onChangeScreenSize repeats it when
            // the camera bounds change.
            setSkipButtonPosition();
        }

        /// <summary>
        /// A side whose resource name is empty is hidden, so it does not keep the previous frame's
        /// portrait. At most one text is shown: the left text wins when both are set. With neither
        /// text, the box is hidden and the speaker highlighting is left unchanged.
        /// </summary>
        public override void initialize(DialogFrame frame)
        {
            if (!Str.isNullOrEmpty(frame.myBackgroundRes)) {
                setBackRes(frame.myBackgroundRes);
            }

            if (!Str.isNullOrEmpty(frame.myLeftRes)) {
                setLeftCharacterActive(true, frame);
                setLeftCharacterRes(frame.myLeftRes);
            } else {
                setLeftCharacterActive(false, frame);
            }

            if (!Str.isNullOrEmpty(frame.myRightRes)) {
                setRightCharacterActive(true, frame);
                setRightCharacterRes(frame.myRightRes);
            } else {
                setRightCharacterActive(false, frame);
            }

            if (!string.IsNullOrEmpty(frame.myLeftText)) {
                // Frame 0 places the box at once, and later frames slide it. For example, frame
                // index 0 gives useTween = false, and frame index 2 gives true.
                bool useTween = currentDialog.getCurrentFrame() > 0;
                setLeftCharacterText(frame.myLeftText, useTween);
                setSpeaker(true);
            } else if (!string.IsNullOrEmpty(frame.myRightText)) {
                bool useTween = currentDialog.getCurrentFrame() > 0;
                setRightCharacterText(frame.myRightText, useTween);
                setSpeaker(false);
            } else {
                setTextBoxActive(false);
            }
        }

        //======================================================================
        private void setSpeaker(bool isLeft)
        {
            // The speaking side gets the default HSBA and a fully opaque name. The other side gets
            // the fixed HSBA (0, -0.3, -0.3, 1) and a name alpha of 0.6. Every setHSBA call is
            // followed by updateShader on the same holder. Each object is null-checked on its own,
            // so a missing portrait or name plate is simply skipped.
            if (isLeft) {
                if (myLeftCharacter != null 
                    && myLeftCharacter.myMeshAnimator.rendererHolder != null
                    )
                {
                    myLeftCharacter.myMeshAnimator.rendererHolder.setHSBA(RendererHolder.DefaultHSBA);
                    myLeftCharacter.myMeshAnimator.rendererHolder.updateShader();
                }

                if (myLeftCharacterName != null) {
                    myLeftCharacterName.setAlpha(1f);
                }

                if (myRightCharacter != null 
                    && myRightCharacter.myMeshAnimator.rendererHolder != null
                    )
                {
                    myRightCharacter.myMeshAnimator.rendererHolder.setHSBA(new Vector4(0, -0.3f, -0.3f, 1.0f));
                    myRightCharacter.myMeshAnimator.rendererHolder.updateShader();
                }

                if (myRightCharacterName != null) {
                    myRightCharacterName.setAlpha(0.6f);
                }

            } else {
                if (myRightCharacter != null 
                    && myRightCharacter.myMeshAnimator.rendererHolder != null
                    )
                {
                    myRightCharacter.myMeshAnimator.rendererHolder.setHSBA(RendererHolder.DefaultHSBA);
                    myRightCharacter.myMeshAnimator.rendererHolder.updateShader();
                }

                if (myRightCharacterName != null) {
                    myRightCharacterName.setAlpha(1f);
                }

                if (myLeftCharacter != null 
                    && myLeftCharacter.myMeshAnimator.rendererHolder != null
                    )
                {
                    myLeftCharacter.myMeshAnimator.rendererHolder.setHSBA(new Vector4(0, -0.3f, -0.3f, 1.0f));
                    myLeftCharacter.myMeshAnimator.rendererHolder.updateShader();
                }

                if (myLeftCharacterName != null) {
                    myLeftCharacterName.setAlpha(0.6f);
                }
            }
        }

        //======================================================================
        private void destroyTextBoxTween()
        {
            // This stops a slide that is still running, so a new move or snap does not compete
            // with it for the box position.
            if (myTextBoxTween != null) {
                myTextBoxTween.destroy(false);
            }
        }

        //======================================================================
        public override void destroyTweens()
        {
            destroyTextBoxTween();
        }

        //======================================================================
        public override bool isAnyTweenWorking()
        {
            // Only the text box tween is reported here. No other animation in this window counts.
            return TweenUtils.isWorking(myTextBoxTween);
        }

        //======================================================================
        public void setBackRes(Str resName)
        {
            if (myBackScreen != null) {
                myBackScreen.setMesh(resName);
            }
        }

        //======================================================================
        public void setLeftCharacterRes(Str resName)
        {
            myLeftCharacter.setMesh(resName);
        }

        //======================================================================
        public void setRightCharacterRes(Str resName)
        {
            myRightCharacter.setMesh(resName);
        }

        //======================================================================
        private void setLeftCharacterActive(bool isActive, DialogFrame frame)
        {
            myLeftCharacter.setActive(isActive);
            // The name plate is toggled and retitled only when LeftCharacterBack exists. Its title
            // is written even when the side is being hidden.
            if (myLeftCharacterBack != null) {
                myLeftCharacterBack.setActive(isActive);
                myLeftCharacterName.setActive(isActive);
                myLeftCharacterName.setText(frame.myLeftTitle, "");
            }
        }

        //======================================================================
        private void setRightCharacterActive(bool isActive, DialogFrame frame)
        {
            myRightCharacter.setActive(isActive);
            // The right side follows the same rule, keyed on RightCharacterBack.
            if (myRightCharacterBack != null) {
                myRightCharacterBack.setActive(isActive);
                myRightCharacterName.setActive(isActive);
                myRightCharacterName.setText(frame.myRightTitle, "");
            }
        }

        //======================================================================
        public void setLeftCharacterText(string text, bool useTween)
        {
            // The localized text is used as a format string, with the user name as argument {0}.
            // Text whose braces do not form valid placeholders makes string.Format throw a
            // FormatException.
            myDialogText.setTextAsIs(string.Format(GameServices.locale.get(text), GameServices.userProfile.getUserName()));
            // The old slide is stopped before a new one starts, so only one tween moves the box at
            // a time.
            destroyTextBoxTween();

            if (useTween) {
                // The box slides to x = -6.13 with duration argument 0.4, keeping its current y
                // and z. The tween is started and then registered with TweenUtils.
                myTextBoxTween = TweenFactoryProvider.MoveTo(myTextBox.transform, new Vector3(rightBoxX, myTextBox.transform.position.y, myTextBox.transform.position.z), false, 0.4f);
                myTextBoxTween.start();
                TweenUtils.addTween(myTextBoxTween);
            } else {
                // Without a tween, only x is set, so the box jumps straight to -6.13.
                myTextBox.transform.position = myTextBox.transform.position.setX(rightBoxX);
            }

            // The box is shown last, after its position is set or its slide has started.
            setTextBoxActive(true);
        }

        //======================================================================
        public void setRightCharacterText(string text, bool useTween)
        {
            // This follows the same steps as setLeftCharacterText, but the box targets leftBoxX
            // (-4.25).
            myDialogText.setTextAsIs(string.Format(GameServices.locale.get(text), GameServices.userProfile.getUserName()));
            destroyTextBoxTween();

            if (useTween) {
                myTextBoxTween = TweenFactoryProvider.MoveTo(myTextBox.transform, new Vector3(leftBoxX, myTextBox.transform.position.y, myTextBox.transform.position.z), false, 0.4f);
                myTextBoxTween.start();
                TweenUtils.addTween(myTextBoxTween);
            } else {
                myTextBox.transform.position = myTextBox.transform.position.setX(leftBoxX);
            }

            setTextBoxActive(true);
        }

        //======================================================================
        public void setTextBoxActive(bool isActive)
        {
            myTextBox.setActive(isActive);
        }

        //======================================================================
        protected override void onChangeScreenSize(Events.ScreenSizeChangedEvent evt)
        {
            // Camera bounds depend on the screen size, so the skip button's corner position is
            // recomputed.
            base.onChangeScreenSize(evt);
            setSkipButtonPosition();
        }

        //======================================================================
        private void setSkipButtonPosition()
        {
            // The skip button is placed 1.3 in from the camera's right edge and 1.02 up from its
            // bottom edge, each value passed through truncate2digits, and its current z is kept.
            // For example, maxX 8.0 and minY -5.0 give (6.7, -3.98) before truncation.
            if (mySkipButton != null) {
                var pos = mySkipButton.transform.localPosition;
                var pos1 = new Vector3(
                    NIMathUtils.truncate2digits(CameraUtils.getMaxX() - 1.3f),
                    NIMathUtils.truncate2digits(CameraUtils.getMinY() + 1.02f),
                    pos.z);
                mySkipButton.transform.localPosition = pos1;
                // The TransformDataComponent gets the same position as the transform, so both hold
                // matching values.
                mySkipButton.TransformDataComponent.setPosition(pos1);
            }
        }
    }
}
