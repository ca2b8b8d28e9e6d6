/*
 * Builds the "provides" row of the level info popup for a game object, listing the variables it
 * hands back and their amounts. The candidates come from the change-variables action of the
 * object's returned-to-base feature, found directly or through its actor-work feature. One more
 * may come from its work-completed feature: the first faith-in-gods variable found there. If any
 * candidate is left, the label and line at index filledLines get a caption and, for each variable,
 * an icon and a green value. The method then returns true.
 */
using System.Collections.Generic;
using App.Config;
using ni.game.logic;
using ni.ui;
using ni.ui.controls;
using ni.game.logic.actions;
using ni.game.logic.features;
using ni.utils.calc;
using ni.utils.math;

//##############################################################################

namespace hermes.ui
{
    //--------------------------------------------------------------------------

    public class HermesLevelInfoPopup : LevelInfoPopup
    {
        //======================================================================
        protected override bool fillBasicResourceProvidesLine(Components.GameObjectDescriptorComponent gameObjectDescriptorComponent, int filledLines)
        {
            bool res = false;

            // A feature registered directly on the descriptor is preferred. Only when it is absent
            // is the one owned by the actor-work feature used.
            ReturnToBaseFeature returnedToBaseFeature = (ReturnToBaseFeature)gameObjectDescriptorComponent.
                myGameObjectDescriptor.getFeature( SystemStrings.str_returnedToBase);
            if (returnedToBaseFeature == null)
            {
                var actorWorkFeature = gameObjectDescriptorComponent.myGameObjectDescriptor.
                    getFeature(SystemStrings.str_actorWork) as ActorWorkFeature;
                if(actorWorkFeature != null)
                    returnedToBaseFeature = (ReturnToBaseFeature)actorWorkFeature.getReturnedToBaseFeature();
            }


            List<CalcVarBase> returnedVars = new List<CalcVarBase>();
            if (returnedToBaseFeature != null && !returnedToBaseFeature.HideInPopup)
            {
                // Only the first change-variables action of this feature is read.
                ActionBase act = returnedToBaseFeature.getActionByType(SystemStrings.str_changeVariables);
                if (act != null)
                {
                    List<CalcVarBase> variables = ((ChangeVariablesAction)act).myVariables;
                    if (variables.Count > 0)
                    {
                        for (int i = 0; i < variables.Count; i++)
                        {
                            // Variables tagged as level resources, visible or invisible, are left
                            // out, and every other changed variable is listed. For example, a
                            // variable tagged str_levelLogicResource is skipped.
                            if (!GameServices.logicManager.isVariableTagged(variables[i].getName(), SystemStrings.str_levelLogicResource))
                            {
                                if(!GameServices.logicManager.isVariableTagged(variables[i].getName(), SystemStrings.str_levelLogicResourceInvisible))
                                {
                                    res = true;
                                    returnedVars.Add(variables[i]);
                                }
                            }
                        }
                    }
                }
            }

            FeatureBase returnToBaseFeature = gameObjectDescriptorComponent.myGameObjectDescriptor.
                getFeature(SystemStrings.str_workCompleted);
            if (returnToBaseFeature != null)
            {
                // Every change-variables action is searched, but the scan stops at the first
                // variable named str_faithingods. So at most one such variable is added, even if
                // several actions change it. This runs whether or not a returned-to-base feature
                // was found.
                List<ActionBase> informationFeatures = returnToBaseFeature.getActionsByType(SystemStrings.str_changeVariables);

                bool isGodsFound = false;

                for (int i = 0; i < informationFeatures.Count; i++)
                {
                    // Each action returned for str_changeVariables is expected to be a
                    // ChangeVariablesAction, since the as-cast result is used without a null
                    // check.
                    List<CalcVarBase> returnedVarsToBase = (informationFeatures[i] as ChangeVariablesAction).
                        myVariables;
                    for (int j = 0; j < returnedVarsToBase.Count; j++)
                    {
                        if (returnedVarsToBase[j].getName() == HermesStrings.str_faithingods)
                        {
                            returnedVars.Add(returnedVarsToBase[j]);
                            res = true;
                            isGodsFound = true;
                            break;
                        }
                    }

                    if (isGodsFound)
                        break;
                }
            }

            if (res)
            {
                NITextContainer ntc = getLabel(filledLines);
                // The feature's own presentation name becomes the caption only when the feature is
                // shown and has a name. Otherwise the generic localized key is used, including
                // when only the faith variable was found.
                if (returnedToBaseFeature != null && !returnedToBaseFeature.HideInPopup &&
                    !string.IsNullOrEmpty(returnedToBaseFeature.getPresentationName()))
                {
                    ntc.Text.setText(returnedToBaseFeature.getPresentationName(), "");
                }
                else
                {
                    ntc.Text.setText("%resources_provides%", "");
                }
                ntc.applyAlignment();

                FormattedLine line = getLine(filledLines);
                for (int i = 0; i < returnedVars.Count; i++)
                {
                    CalcVarBase v = returnedVars[i];
                    
                    line.addIcon(v);
                    // Values are printed through float.ToString, so 5 shows as "5" and 2.5 as
                    // "2.5", with the current culture's decimal separator.
                    float f = TypeConvert.asFloat(v.getValue());
                    line.addText(f.ToString(), str_Green);
                }

                return true;
            }

            return false;
        }
    }
   
}
