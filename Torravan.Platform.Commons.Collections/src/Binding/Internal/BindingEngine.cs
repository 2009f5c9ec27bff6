/*
 * Walks a key-value collection recursively, applying registered actions to each entry and moving
 * the shared context down and back up the parent chain; it returns true when at least one entry
 * was handled.
 */
using System.Collections;
namespace Torravan.Platform.Commons.Collections.Binding.Internal {
	internal class BindingEngine {
		
		public static bool Unmarshal(KeyValueCollection col, ActionsTable actions, ref UnmarshalContext ctx){
			if(col.Count==0) {
				if(ctx.ParentContext!=null){
					ctx = ctx.ParentContext;
				}
				return true;
			}
			ctx.SetKvList(col);
			bool resultFlag = false;			
			foreach(DictionaryEntry de in col){
				string key = (string)de.Key;
				UnmarshalContext keyCtx = ctx;
				object val = de.Value;
				if(val is UtfValue){
					val = ((UtfValue)val).Value;
				}
				ArrayList actionList = actions.Get(key);
				bool actionIsApplied = false;
				if(actionList != null && actionList.Count>0){
					foreach(IAction act in actionList){
						// Only the first keyed action whose conditions hold runs; the default
						// actions below all run when they match.
						if(act.CheckConditions(key, val, ctx))	{
							ctx = act.PerformAction(key, val, ctx);
							actionIsApplied = true;
							break;
						}
					}
				}
				if(val is KeyValueCollection && !ctx.ListParsed){
					actionIsApplied = BindingEngine.Unmarshal((KeyValueCollection)val, actions, ref ctx);
					// If no action created a child, the nested call ends on keyCtx's parent, e.g.
					// C steps up to C.Parent, so ctx is set back to C.
					if(ctx == keyCtx.ParentContext){
						ctx = keyCtx;
					}
					if(!actionIsApplied && ctx.ParentContext != null){
						ctx.ParentContext.Log += ctx.Log;
					}
				}
				if(!actionIsApplied) {
					foreach(IAction defaultAct in actions.DefaultActions){
						if(defaultAct.CheckConditions(key, val, ctx)){
							ctx = defaultAct.PerformAction(key, val, ctx);
							actionIsApplied = true;
						}
					}
				}
				if(!actionIsApplied) {
					ctx.Log += "key:"+key+" with value:"+val+" was not parsed!\n";
				}else{
					resultFlag = true;
				}
			}
			if(ctx.ParentContext!=null){
				ctx = ctx.ParentContext;
			}
			return resultFlag;
		}
	}
}
