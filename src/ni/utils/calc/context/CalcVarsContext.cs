/*
 * Holds named calculation variables and groups of tagged operations on them, built from a JSON
 * description. unSerialize reads a "vars" array in order: "newvar" entries define variables, and
 * any other entry becomes a Set or Increment operation filed under its action tag, with an
 * expression tree built from the entry's fields. commit and rollback then run every operation of
 * one tag. Name lookup goes through local variables, then the parent context, then either a copy
 * from the wrapped context when acting as a test facade or the game's logic manager.
 */
using System.Collections.Generic;
using ni.serialization;
using ni.utils.str;
using ni.utils.math;
using System;
using App.Config;

namespace ni.utils.calc.context
{
    public class CalcVarsContext : ICalcVarContext, ISerializable{
        /// <summary>
        /// Shared name for the literal and intermediate variables that the expression nodes write
        /// into.
        /// </summary>
        private static readonly Str strTemp = Str.create("temp");
        private ICalcVarContext myParentContext;
        private Dictionary<Str, CalcVarBase> myVars = new Dictionary<Str, CalcVarBase>();
        private Dictionary<Str, List<CalcVarOperation>> myOperations = new Dictionary<Str, List<CalcVarOperation>>();
        /// <summary>
        /// Kept from the last unSerialize so createTestFacade can replay the same description.
        /// </summary>
        private JsonSerializer myJsonSerializer;
        private bool myIsTestFacade;
        private ICalcVarContext myInternalContext;

        public CalcVarsContext(ICalcVarContext parentContext = null, bool isTestFacade = false) {
            this.myParentContext = parentContext;
            this.myIsTestFacade = isTestFacade;
        }

        public ICalcVarContext getParentContext()
        {
            return myParentContext;
        }

        /// <summary>
        /// Builds a context that replays this one's JSON, so unSerialize must have run on this
        /// context first; variables it pulls from here become local float copies, so its operations
        /// act on those copies rather than on this context's variables.
        /// </summary>
        public ICalcVarContext createTestFacade(ICalcVarContext parentContext) {
            var varsContext = new CalcVarsContext(parentContext, true);
            varsContext.myInternalContext = this;
            varsContext.unSerialize(myJsonSerializer);
            return varsContext;
        }

        public void addVariable(CalcVarBase calcVar) {
            // Dictionary.Add throws ArgumentException when a variable of the same name already
            // exists here.
            myVars.Add(calcVar.getName(), calcVar);
        }

        /// <summary>
        /// Runs each operation of the tag in the order it was read; an unknown tag does nothing,
        /// and rollback below follows the same rule.
        /// </summary>
        public void commit(Str actionTag) {
            if (myOperations.ContainsKey(actionTag)) {
                List<CalcVarOperation> operations = myOperations[actionTag];
                for (int i = 0; i < operations.Count; i++) {
                    operations[i].commit();
                }
            }
        }

        public void rollback(Str actionTag) {
            if (myOperations.ContainsKey(actionTag)) {
                List<CalcVarOperation> operations = myOperations[actionTag];
                for (int i = 0; i < operations.Count; i++) {
                    operations[i].rollback();
                }
            }
        }

        public List<CalcVarOperation> getOperations(Str actionTag) {
            if (myOperations.ContainsKey(actionTag)) {
                return myOperations[actionTag];
            }
            // A fresh list is returned for an unknown tag, so adding to it registers nothing.
            return new List<CalcVarOperation>();
        }

        public CalcVarBase getVariable(Str name)
        {
            CalcVarBase res = null;
            myVars.TryGetValue(name, out res);

            if (res == null && myParentContext != null) {
                res = myParentContext.getVariable(name);
            }
            // Reached only after the local and parent lookups fail; in a facade the found value
            // and default are converted to float and cached, so later lookups return the same
            // copy.
            if (res == null) {
                if (myIsTestFacade) {
                    var var = myInternalContext.getVariable(name);
                    res = new CalcVarFloat(name, TypeConvert.asFloat(var.getValue()),
                        TypeConvert.asFloat(var.getDefaultValue()));
                    myVars.Add(name, res);
                } else {
                    res = GameServices.logicManager.tryGetVariable(name);
                }
            }

            return res;
        }

        /// <summary>
        /// Wraps the literal value step by step: multiplication by linkMul, then by tempMul, then
        /// adding tempAdd, then the optional not-negative guard, with the max guard outermost. For
        /// value 10, linkMul 2 and tempAdd 5 the tree is add(mul(assign 10, linkMul), tempAdd).
        /// </summary>
        private void unSerialize(Str tag, JsonSerializer child) {
            CalcVarBase targetValue = CalcVarBase.createFromStringValue(strTemp, child.getString("value"));
            Expression expression = new AssignmentExpression(new CalcVarFloat(strTemp, 0, 0),
                new VariableExpression(targetValue));
            Str _mulVar = child.getStr("linkMul");
            if (!string.IsNullOrEmpty(_mulVar.String)) {
                // Referenced names are resolved now, while parsing, so a "newvar" entry must come
                // earlier in the array to be found locally.
                CalcVarBase mulVar = getVariable(_mulVar);
                expression = new MulExpression(new CalcVarFloat(strTemp, 0, 0), expression,
                    new VariableExpression(mulVar));
            }
            Str tempMulVar = child.getStr("tempMul");
            if (!string.IsNullOrEmpty(tempMulVar.String)) {
                expression = new MulExpression(new CalcVarFloat(strTemp, 0, 0), expression,
                    new VariableExpression(getVariable(tempMulVar)));
            }
            Str tempAddVar = child.getStr("tempAdd");
            if (!string.IsNullOrEmpty(tempAddVar.String)) {
                expression = new AddExpression(new CalcVarFloat(strTemp, 0, 0), expression,
                    new VariableExpression(getVariable(tempAddVar)));
            }
            string guard = child.getString("guard");
            // Only the exact text "not_negative" adds a guard; any other value is ignored.
            if (!string.IsNullOrEmpty(guard) && guard == "not_negative") {
                expression = new GuardNotNegativeExpression(new CalcVarFloat(strTemp, 0, 0), expression);
            }
            if (child.hasKey("max")) {
                expression = new GuardMaxValueExpression(new CalcVarFloat(strTemp, 0, 0), expression, 
                    new VariableExpression(new CalcVarFloat(strTemp, child.getFloat("max"), 0)));
            }

            List<CalcVarOperation> operations;
            // The tag's list is registered before the op is checked, so an entry with an op other
            // than "set" or "add" still leaves the tag present, possibly with an empty list.
            if (myOperations.ContainsKey(tag)) {
                operations = myOperations[tag];
            } else {
                operations = new List<CalcVarOperation>();
                myOperations.Add(tag, operations);
            }

            string op = child.getString("op");
            if (op == "set") {
                operations.Add(new CalcVarOperation.Set(getVariable(child.getStr("var")), expression));
            } else if(op == "add"){
                operations.Add(new CalcVarOperation.Increment(getVariable(child.getStr("var")), expression));
            }
        }

        /// <summary>
        /// Entries are handled in array order, which decides what each operation's variable names
        /// resolve to.
        /// </summary>
        public void unSerialize(JsonSerializer serializer) {
            myJsonSerializer = serializer;
            var vars = serializer.getArray("vars");
            if (vars != null) {
                for (int i = 0; i < vars.size(); i++) {
                    var child = vars.getItem(i);
                    if (child.getString("action") == "newvar") {
                        addVariable(CalcVarBase.createFromStringValue(child.getStr("var"), 
                            child.getString("value")));
                    } else {
                        unSerialize(child.getStr("action"), child);
                    }
                }
            }
        }

        public void serialize(JsonSerializer serializer) {
            
        }
    }
}
