using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace Ixveren
{
	using System.Runtime.InteropServices;

	class Interpreter
	{
		public Boolean bFinish, bRun;
		Boolean bInit = true, bStop;
		public bool bProfile;
		public ScriptParser parser = new ScriptParser(null);
		System.Diagnostics.Stopwatch stopWatchForProfile = new System.Diagnostics.Stopwatch();
		string profileSpace = "";
		public IxverenTree root = new IxverenTree(null);
		protected Variable[] currentScope;
		protected Dictionary<(int, int), string> beginEndAndDefinition = new Dictionary<(int, int), string>();
		public bool flagToWaitForViewers;
		public Dictionary<string, Variable[]> scopes = new Dictionary<string, Variable[]>();
		private class BreakException : Exception { public BreakException(){} };
		private class ContinueException : Exception { public ContinueException(){} };
		private class ReturnException : Exception { public ReturnException(){} };
		public int startPoint = -1, stopPoint = -1;
		public Mutex objMutex = new Mutex();
		public string errorMessage = "";

		public delegate void functionForTraverse(IxverenTree tree);
		public bool parse(string script)
		{
			var instancesInRoot = root.instances;
			try
			{
				parser.nameSpaces.Clear();
				parser.TokenStream = new CommonTokenStream(new ScriptLexer(new ANTLRStringStream(script)));
				parser.TreeAdaptor = new IxverenTreeAdaptor();
				root = (IxverenTree)parser.parse().Tree;

				traverse(root, (IxverenTree t) =>
				{
					if(t.Type==ScriptLexer.DEFINE) scopes[t.GetChild(1).Text + "____" + t.GetChild(2).ChildCount.ToString()] = new Variable[parser.ID2index.Count];
					if(t.Type==ScriptLexer.CALL_function) try{ t.function = parser.functions[t.functionName + "____" + (t.ChildCount-1).ToString()]; }catch{}
					if(t.Type==ScriptLexer.ANDAND || t.Type==ScriptLexer.OROR){ createInstance(t, "int"); }
					if(t.Type==ScriptLexer.DOUBLE){ createInstance(t, "double"); t.DOUBLE=double.Parse(t.Text, System.Globalization.CultureInfo.InvariantCulture); }
					if(t.Type==ScriptLexer.INT){ createInstance(t, "int"); t.INT=int.Parse(t.Text); }
					if(t.Type==ScriptLexer.BINARY){ createInstance(t, "int"); t.INT=System.Convert.ToInt32(t.Text.Replace("0B","").Replace("0b",""), 2); }
					if(t.Type==ScriptLexer.HEXADECIMAL){ createInstance(t, "int"); t.INT=System.Convert.ToInt32(t.Text, 16); }
					if(t.Type==ScriptLexer.STRING)
					{
						createInstance(t, "string");
						t.STRING = Encoding.GetEncoding("shift_jis").GetBytes(t.Text + "\0");
					}
				});

				currentScope = new Variable[parser.ID2index.Count];
				root.instances = instancesInRoot;
				return true;
			}
			catch(RecognitionException e)
			{
				Unmanaged.I.print("Ln " + (e.Line-beginEndAndDefinition.Last().Key.Item1).ToString() + ": " + e.Message + "\n");
				root = new IxverenTree(null){instances=instancesInRoot};
				return false;
			}
		}
		public void start()
		{
			new Thread(new ThreadStart(thread)).Start();
		}
		void thread()
		{
			Unmanaged.I.entry<Unmanaged.v>("openGL_start_interpreter").Invoke();
			Unmanaged.I.entry<Unmanaged.v>("DirectSound_start").Invoke();
			Environment.SetEnvironmentVariable("OMP_WAIT_POLICY", "passive");

			objMutex.WaitOne();
			while(!bFinish)
			{
				if(bInit)
				{
					parser = new ScriptParser(null);
					init();
					bInit = false;
				}

				if(bRun)
				{
					run(root);
					bRun = false;
				}

				waitForUpdatingViewers();
				Thread.Sleep(1);
			}
			objMutex.ReleaseMutex();
			Unmanaged.I.entry<Unmanaged.v>("DirectSound_finish").Invoke();
			bFinish = false;
		}
		public unsafe void init()
		{
			foreach(var instance in root.instances) Unmanaged.I.entry<Unmanaged.vp>("delete__" + instance.type).Invoke(instance.pointer);
			root.instances.Clear();
			scopes.Clear();
			scopes.Add("root", new Variable[0]);
			currentScope = new Variable[parser.ID2index.Count];
		}
		public unsafe void run(IxverenTree startNode)
		{
			profileSpace = "";
			Array.Copy(scopes["root"], currentScope, scopes["root"].Length);
			scopes["root"] = currentScope;
			
			try{ exec(startNode); }
			catch(Exception e)
			{
				Unmanaged.I.print(e.Message + "\n");
				Unmanaged.I.print("Interpreter.run()\n");
				errorMessage = e.Message;
			}

			var referenced = new HashSet<IntPtr>();
			foreach(var map in scopes)
				foreach(var variable in map.Value)
					if(variable!=null)
					{
						referenced.Add(new IntPtr(variable.pointer));
						if(variable.type=="vector_TupleElement")
						{
							var size = Unmanaged.I.entry<Unmanaged.ip>("size__vector_TupleElement").Invoke(variable.pointer);
							for(int i=0; i<size; ++i)
							{
								void* p = Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__vector_TupleElement").Invoke(variable.pointer, &i);
								referenced.Add(new IntPtr(Unmanaged.I.entry<Unmanaged.pp>("get__TupleElement_pointer").Invoke(p)));
							}
						}
					}

			List<Variable> remain = new List<Variable>();
			traverse(root, (IxverenTree tree) =>
			{
				foreach(var instance in tree.instances)
					if(referenced.Contains(new IntPtr(instance.pointer))) remain.Add(instance);
					else Unmanaged.I.entry<Unmanaged.vp>("delete__" + instance.type).Invoke(instance.pointer);
				if(tree.destructor!=null) tree.destructor();
			});
			root.instances = remain;

			Unmanaged.I.print("Done\n");
		}
		protected void waitForUpdatingViewers()
		{
			if(flagToWaitForViewers)
			{
				Unmanaged.I.entry<Unmanaged.v>("openGL_glFinish").Invoke();
				objMutex.ReleaseMutex();
				while(flagToWaitForViewers) Thread.Sleep(1);
				objMutex.WaitOne();
			}
		}
		public virtual void initialize()
		{
			stop(); 
			bInit=true; 
			while(bInit)
				Thread.Sleep(1); 
		}
		public void stop()
		{
			bStop = true; 
			while(bRun)
				Thread.Sleep(1); 
			bStop = false;
		}
		protected void exception(IxverenTree tree, string message)
		{
			throw new Exception(message);
		}
		public unsafe Variable exec(IxverenTree tree)
		{
			if(bStop) throw new Exception("The user stopped.");
			if(tree.Type!=ScriptLexer.DEFINE && tree.Type!=ScriptLexer.BLOCK)
			{
				if(0<=startPoint && tree.Line-1-beginEndAndDefinition.Last().Key.Item1<startPoint) return null;
				if(0<=startPoint) startPoint = -2;
			}
			if(0<=stopPoint && stopPoint<=tree.Line-1-beginEndAndDefinition.Last().Key.Item1) exception(tree, "Stopped at the stop point");
			waitForUpdatingViewers();

			switch(tree.Type)
			{
				case ScriptLexer.BLOCK:
				{
					for(var i=0; i<tree.ChildCount; ++i) exec(tree.GetChild(i));
				} return null;

				case ScriptLexer.ASSIGN:
				{
					var num = tree.ChildCount-1;
					if(num==1) assign(tree.GetChild(0), exec(tree.GetChild(1)));
					else
					{
						var output = call(tree.GetChild(num));
						if(output.Count < num) exception(tree, "the number of variables in the left side shouldn't be more than " + output.Count.ToString());
						for(var i=0; i<num; ++i) assign(tree.GetChild(i), output[i]);
					}
				} return null;
				case ScriptLexer.ASSIGN_ADD:
				case ScriptLexer.ASSIGN_SUB:
				case ScriptLexer.ASSIGN_MUL:
				case ScriptLexer.ASSIGN_DIV:
				case ScriptLexer.ASSIGN_MOD:
				case ScriptLexer.ASSIGN_CWISEMUL:
				{
					string operation = "";
					if(tree.Type==ScriptLexer.ASSIGN_ADD) operation = "add";
					if(tree.Type==ScriptLexer.ASSIGN_SUB) operation = "sub";
					if(tree.Type==ScriptLexer.ASSIGN_MUL) operation = "mul";
					if(tree.Type==ScriptLexer.ASSIGN_DIV) operation = "div";
					if(tree.Type==ScriptLexer.ASSIGN_MOD) operation = "mod";
					if(tree.Type==ScriptLexer.ASSIGN_CWISEMUL) operation = "cwiseMul";

					var leftSide = exec(tree.GetChild(0));
					var rightSide = exec(tree.GetChild(1));
					functionPointer<vpp>(tree, "assign_" + operation + "__" + leftSide.type + "__" + rightSide.type).Invoke(leftSide.pointer, rightSide.pointer);
					setUpdatedFlag(tree.GetChild(0));
				} return null;

				case ScriptLexer.CALL_parallel:
				case ScriptLexer.CALL_ui:
				case ScriptLexer.CALL_system:
				case ScriptLexer.CALL_function:
				{
					var v = call(tree);
					if(0<v.Count) return v[0];
				} return null;

				case ScriptLexer.FOR:
				{
					IxverenTree[] trees = new IxverenTree[3];
					for(int i=0; i<3; ++i)
					{
						var part = tree.GetChild(i);
						trees[i] = 0<part.ChildCount ? part.GetChild(0) : null;
					}
					if(trees[0]!=null) exec(trees[0]);

					try
					{
						profileSpace += "  ";
						while(true)
						{
							if(trees[1]!=null && *(int*)exec(trees[1]).pointer==0) break;
							try{ exec(tree.GetChild(3)); }catch(ContinueException){}
							if(trees[2]!=null) exec(trees[2]);
						}
					}catch(BreakException){}
					profileSpace = profileSpace.Substring(2);
				} return null;
				case ScriptLexer.FOREACH:
				{
					return FOREACH(tree);
				}
				case ScriptLexer.FOREACH_PARALLEL:
				{
					return foreachParallel(tree);
				}
				case ScriptLexer.IF:
				{
					for(int i=0; i<tree.ChildCount; i+=2)
					{
						var condition = tree.GetChild(i);
						if(condition.Type==ScriptLexer.BLOCK){ exec(condition); break;}
						else if(*(int*)exec(condition).pointer!=0){ exec(tree.GetChild(i+1)); break; }
					}
				} return null;
				case ScriptLexer.WHILE:
				{
					int minDuration = *(int*)exec(tree.GetChild(0)).pointer;
					var sw = new Stopwatch();
					try
					{
						profileSpace += "  ";
						while(true)
						{
							sw.Reset(); sw.Start();
							if(*(int*)exec(tree.GetChild(1)).pointer==0) break;
							try{ exec(tree.GetChild(2)); }catch(ContinueException){}
							while(sw.ElapsedMilliseconds<minDuration) { waitForUpdatingViewers(); Thread.Sleep(1); }
						}
					}catch(BreakException){}
					profileSpace = profileSpace.Substring(2);
				} return null;
				// break/continue or return
				case ScriptLexer.BREAK: throw new BreakException();
				case ScriptLexer.CONTINUE: throw new ContinueException();
				case ScriptLexer.RETURN: throw new ReturnException();

				case ScriptLexer.ANDAND:
				case ScriptLexer.OROR:
				{
					var value = *(int*)exec(tree.GetChild(0)).pointer;
					if(0!=value&&tree.Type==ScriptLexer.ANDAND || 0==value&&tree.Type==ScriptLexer.OROR) value = *(int*)exec(tree.GetChild(1)).pointer;
					*(int*)tree.instances[0].pointer = 0!=value ? 1 : 0;
				} return tree.instances[0];
				case ScriptLexer.EQ:{ return operation(tree, "eq"); }
				case ScriptLexer.NE:{ return operation(tree, "ne"); }
				case ScriptLexer.LT:{ return operation(tree, "lt"); }
				case ScriptLexer.GT:{ return operation(tree, "gt"); }
				case ScriptLexer.LE:{ return operation(tree, "le"); }
				case ScriptLexer.GE:{ return operation(tree, "ge"); }
				case ScriptLexer.ADD: { return operation(tree, "add");}
				case ScriptLexer.SUB:
				{
					if(tree.ChildCount==2) return operation(tree, "sub");
					var childValue = exec(tree.GetChild(0));
					createInstance(tree, childValue.type);
					Unmanaged.I.entry<Unmanaged.vpp>("minus__" + childValue.type).Invoke(childValue.pointer, tree.instances[0].pointer);
				} return tree.instances[0];
				case ScriptLexer.MUL:
				{
					if(tree.ChildCount==2) return operation(tree, "mul");
					var childValue = exec(tree.GetChild(0));
					return new Variable(childValue.type.Substring(10), *(void**)childValue.pointer);
				}
				case ScriptLexer.DIV:{ return operation(tree, "div"); }
				case ScriptLexer.MOD:{ return operation(tree, "mod"); }
				case ScriptLexer.CWISEMUL:{ return operation(tree, "cwiseMul"); }
				case ScriptLexer.AND:
				{
					if(tree.ChildCount==1)
					{
						var child = exec(tree.GetChild(0));
						createInstance(tree, "pointerTo_" + child.type);
						*(void**)tree.instances[0].pointer = child.pointer;
						return tree.instances[0];
					}
					else return operation(tree, "and");
				}
				case ScriptLexer.POW:
				{
					return operation(tree, "pow");
				}
				case ScriptLexer.TRANSPOSE:
				{
					var child = exec(tree.GetChild(0));
					var functionName = "transpose__" + child.type + "__";
					createInstance(tree, Unmanaged.I.entryTypes[functionName]);
					functionPointer<vpp>(tree, functionName + tree.instances[0].type).Invoke(child.pointer, tree.instances[0].pointer);
				} return tree.instances[0];

				case ScriptLexer.DOT:
				case ScriptLexer.ARROW:
				{
					var child1Value = exec(tree.GetChild(0));
					var bytes = new byte[64];
					void* pointer;
					fixed (void* bytesp = bytes) functionPointer<vppp>(tree, child1Value.type + "____" + tree.GetChild(1).Text).Invoke(child1Value.pointer, &pointer, bytesp);
					return new Variable(Encoding.ASCII.GetString(bytes).TrimEnd('\0'), pointer);
				}
				case ScriptLexer.ELEMENT:
				{
					var child1Value = exec(tree.GetChild(0));
					var child2Value = exec(tree.GetChild(1));
					void* pointer;
					var index = child1Value.type.Substring(child1Value.type.StartsWith("vector_") ? 7 : 11);
					pointer = functionPointer<Unmanaged.ppp>(tree, "getByIndex__" + child1Value.type).Invoke(child1Value.pointer, child2Value.pointer);
					var variable = new Variable(index.TrimEnd('\0'), pointer);
					variable.updated = child1Value.updated;
					if(variable.type=="TupleElement")
					{
						// Convert to more detailed type
						void* type = Unmanaged.I.entry<Unmanaged.pp>("get__TupleElement_type").Invoke(pointer);
						variable.type = Unmanaged.I.getString(type);
						variable.pointer = Unmanaged.I.entry<Unmanaged.pp>("get__TupleElement_pointer").Invoke(pointer);
					}
					return variable;
				}

				case ScriptLexer.DOUBLE:
				{	*(double*)tree.instances[0].pointer = tree.DOUBLE;
				} return tree.instances[0];
				case ScriptLexer.ID:
				{
					var currentValue = currentScope[tree.index];
					return currentValue!=null ? currentValue : unknownVariable(tree);
				}
				case ScriptLexer.BINARY:
				case ScriptLexer.HEXADECIMAL:
				case ScriptLexer.INT:
				{	*(int*)tree.instances[0].pointer = tree.INT;
				} return tree.instances[0];
				case ScriptLexer.STRING:
				{
					fixed(void* strp = tree.STRING) functionPointer<vpp>(tree, "set__string").Invoke(strp, tree.instances[0].pointer);
				} return tree.instances[0];
				case ScriptLexer.ARRAY_INIT:
				{
					var values = new List<Variable>();
					for(var i=0; i<tree.ChildCount; ++i) values.Add(exec(tree.GetChild(i)));
					var type = values[0].type;
					createInstance(tree, "vector_" + type);

					for(var i=0; i<tree.ChildCount; ++i)
					{
						if(values[i].type!=type) exception(tree, values[i].type + " can't be converted to " + type);
						void* elementp = Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__vector_" + type).Invoke(tree.instances[0].pointer, &i);
						
						Unmanaged.I.entry<Unmanaged.vpp>("copy__" + type).Invoke(values[i].pointer, elementp);
					}
				} return tree.instances[0];
				case ScriptLexer.TUPLE_INIT:
				{
					var values = new List<Variable>();
					for(var i=0; i<tree.ChildCount; ++i) values.Add(exec(tree.GetChild(i)));
					createInstance(tree, "vector_TupleElement");
					Unmanaged.I.entry<Unmanaged.vp>("clear__vector_TupleElement").Invoke(tree.instances[0].pointer);

					for(var i=0; i<tree.ChildCount; ++i)
					{
						void* elementp = Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__vector_TupleElement").Invoke(tree.instances[0].pointer, &i);
						fixed(void* p = Encoding.GetEncoding("shift_jis").GetBytes(values[i].type + "\0"))
							Unmanaged.I.entry<Unmanaged.vppp>("set__TupleElement").Invoke(elementp, p, values[i].pointer);
					}
				} return tree.instances[0];
				default: return null;
			}
		}
		unsafe void assign(IxverenTree leftTree, Variable rightSide)
		{
			if(leftTree.ChildCount==0)
				currentScope[leftTree.index] = rightSide;
			else
			{
				Variable leftSide;
				try
				{
					leftSide = exec(leftTree);
				}
				catch (Exception e)
				{
					if(!e.Message.Contains("\"")) throw;
					var variable = e.Message.Split('"')[1];
					var tree = leftTree;
					var typeForVariable = "";
					while(tree.Type==ScriptLexer.ELEMENT)
					{
						var type = exec(tree.GetChild(1)).type;
						switch (type)
						{
							case "int": typeForVariable = "vector_" + typeForVariable; break;
							case "string": typeForVariable = "map_string_" + typeForVariable; break;
						}
						tree = tree.GetChild(0);
					}
					
					if(typeForVariable=="")
						exception(root, "\"" + variable + "\" doesn't exist");
					else
					{
						createInstance(leftTree, typeForVariable + rightSide.type);
						currentScope[parser.ID2index[variable]] = leftTree.instances[0];
					}
					leftSide = exec(leftTree);
				}
				if(leftSide.type!=rightSide.type) exception(root, rightSide.type + " can't be converted to " + leftSide.type);
				functionPointer<vpp>(root, "copy__" + rightSide.type).Invoke(rightSide.pointer, leftSide.pointer);
			}
			setUpdatedFlag(leftTree);
		}
		void setUpdatedFlag(IxverenTree t)
		{
			try
			{
				while(t.index==-1) t=t.GetChild(0);
				currentScope[t.index].updated = true;
			}
			catch { exception(t, "\"" + t.Text + "\" doesn't exist"); }
		}
		List<Variable> process_for_ScriptParser_CALL_function(IxverenTree function, Variable[] inputs, IxverenTree tree, string functionName)
		{
			var args = function.GetChild(2);
			if(inputs.Length!=args.ChildCount) exception(tree, "\"" + functionName + "\" doesn't take " + inputs.Length.ToString() + " inputs");
			var current = currentScope;
			currentScope = scopes[functionName + "____" + inputs.Length.ToString()];
			for(var i=0; i<args.ChildCount; ++i) currentScope[args.GetChild(i).index] = inputs[i];
			try{ exec(function.GetChild(3)); }catch(ReturnException){}catch{ currentScope = current; throw; }
			args = function.GetChild(0);
			var output = new List<Variable>();
			for(var i=0; i<args.ChildCount; ++i) output.Add(currentScope[args.GetChild(i).index]);
			currentScope = current;
			
			return output;
		}
		unsafe List<Variable> call(IxverenTree tree)
		{
			switch (tree.Type)
			{
				case ScriptLexer.CALL_function:
				{
					var inputs = new Variable[tree.ChildCount - 1];
					for (int i = 0; i < inputs.Length; ++i)
						inputs[i] = exec(tree.GetChild(i + 1));

					if(tree.function!=null) return process_for_ScriptParser_CALL_function(tree.function, inputs, tree, tree.functionName);

					List<string> candidates = new List<string>{ tree.functionName + "____" + string.Join("_", from t in inputs select t.type) };
					foreach(var name in parser.nameSpaces) candidates.Add(name + "." + candidates[0]);
					if(candidates.IndexOf(tree.nameOfModule)<0)
					{
						foreach(var name in candidates)
						{
							var entry = name.Replace('.', '_') + "_entry";
							if(Unmanaged.I.entries.ContainsKey(entry))
							{
								tree.entry = (IxverenTree.vp)Marshal.GetDelegateForFunctionPointer(Unmanaged.I.entries[entry], typeof(IxverenTree.vp));
								tree.nameOfModule = name; break;
							}
						}
						if(candidates.IndexOf(tree.nameOfModule)<0 && autoCodeGenerator(tree, inputs)) exception(tree, "\"" + tree.functionName + "\" is created: run the script again");
						try{ tree.destructor = (IxverenTree.v)Marshal.GetDelegateForFunctionPointer(Unmanaged.I.entries[tree.nameOfModule.Replace('.', '_') + "____destructor"], typeof(IxverenTree.v)); }catch{}

						{
							byte* types;
							((IxverenTree.vp)Marshal.GetDelegateForFunctionPointer(Unmanaged.I.entries[tree.nameOfModule.Replace('.', '_') + "_getTypes"], typeof(IxverenTree.vp))).Invoke(&types);
							{
								byte[] bytes = new byte[1024];
								for (int i = 0; (bytes[i] = types[i]) != 0; ++i) ;
								string[] typesString = Encoding.GetEncoding("shift_jis").GetString(bytes).Replace("\0", "").Split(new string[] { "//" }, StringSplitOptions.None);
								string[] inTypes = typesString[0].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
								string[] outTypes = typesString[1].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
								tree.parameters = new void*[inTypes.Length + outTypes.Length];
								foreach (var instance in tree.instances) Unmanaged.I.entry<Unmanaged.vp>("delete__" + instance.type).Invoke(instance.pointer);
								tree.instances.Clear();
								for (int i = 0; i < outTypes.Length; ++i)
								{
									tree.instances.Add(createInstance(outTypes[i].Replace("<", "_").Replace(",", "_").Replace(">", "")));
									tree.parameters[i + inputs.Length] = tree.instances[i].pointer;
								}
							}
						}
					}

					for (int i = 0; i < inputs.Length; tree.parameters[i] = inputs[i].pointer, inputs[i++].updated = true) ;
					if(bProfile)
					{
						stopWatchForProfile.Reset();
						stopWatchForProfile.Start();
					}
					fixed (void** p = tree.parameters) try { tree.entry(p); }
					catch { exception(tree, "\"" + tree.nameOfModule + "\" throws an exception"); }
					if(bProfile)
					{
						stopWatchForProfile.Stop();
						Unmanaged.I.print(profileSpace + tree.nameOfModule.Split(new string[]{"____"}, StringSplitOptions.None)[0] + ": " + stopWatchForProfile.ElapsedMilliseconds.ToString() + "\n");
					}

					return tree.instances;
				}
				case ScriptLexer.CALL_parallel:
					return parallel(tree, tree.functionName);
				case ScriptLexer.CALL_ui:
					return ui(tree, tree.functionName);
				case ScriptLexer.CALL_system:
				{
					switch (tree.functionName)
					{
						case "system.call":
						{
							var functionName = Unmanaged.I.getString(exec(tree.GetChild(1)).pointer);
							var function = parser.functions[functionName + "____" + (tree.ChildCount-2).ToString()];
							var inputs = new Variable[tree.ChildCount - 2];
							for (var i = 0; i < inputs.Length; ++i) inputs[i] = exec(tree.GetChild(i + 2));
							return process_for_ScriptParser_CALL_function(function, inputs, tree, functionName);
						}
						case "system.clone":
						{
							foreach (var instance in tree.instances) Unmanaged.I.entry<Unmanaged.vp>("delete__" + instance.type).Invoke(instance.pointer);
							tree.instances.Clear();
							for (var i = 1; i < tree.ChildCount; ++i)
							{
								var arg = currentScope[tree.GetChild(i).index];
								tree.instances.Add(createInstance(arg.type));
								Unmanaged.I.entry<Unmanaged.vpp>("copy__" + arg.type).Invoke(arg.pointer, tree.instances.Last().pointer);
							}
							return tree.instances;
						}
						case "system.close":{ return close(tree); }
						case "system.createMD5Hash":{ return createMD5Hash(tree); }
						case "system.delete":
						{
							for (var i = 1; i < tree.ChildCount; ++i) currentScope[tree.GetChild(i).index] = null;
							return new List<Variable>();
						}
						case "system.DirectSound":
						{
							createInstance(tree, "LPVOID");
							*(void**)tree.instances[0].pointer = Unmanaged.I.entry<Unmanaged.p>("DirectSound").Invoke();
						} return tree.instances;
						case "system.exist":
						{
							createInstance(tree, "int");
							var exist = true;
							for(var i=1; i<tree.ChildCount; ++i) exist &= currentScope[tree.GetChild(i).index]!=null;
							*(int*)tree.instances[0].pointer = exist ? 1 : 0;
						} return tree.instances;
						case "system.exit": exception(tree, "Exiting the program..."); return null;
						case "system.extern":
						{
							var variable = scopes[tree.GetChild(1).Text][parser.ID2index[tree.GetChild(2).Text]];
							if(variable==null) exception(tree, "\"extern()\" failed");
							return new List<Variable> { variable };
						}
						case "system.getApplicationDirectory":{ return getApplicationDirectory(tree); }
						case "system.getApplicationName":{ return getApplicationName(tree); }
						case "system.getArguments":{ return getArguments(tree); }
						case "system.getCurrentDirectory":{ return getCurrentDirectory(tree); }
						case "system.getGoogleDrive":{ return getGoogleDrive(tree); }
						case "system.getIPAddress":{ return getIPAddress(tree); }
						case "system.getRootDirectory":{ return getRootDirectory(tree); }
						case "system.getScript":{ return getScript(tree); }
						case "system.getScriptName":{ return getScriptName(tree); }
						case "system.isExported":
						{
							createInstance(tree, "int");
#if EXPORT
							*(int*)tree.instances[0].pointer = 1;
#else
							*(int*)tree.instances[0].pointer = 0;
#endif
						} return tree.instances;
						case "system.isVisible":{ return isVisible(tree); }
						case "system.keys":
						{
							createInstance(tree, "vector_string");
							var map = exec(tree.GetChild(1));
							Unmanaged.I.entry<Unmanaged.vpp>("keys__" + map.type).Invoke(map.pointer, tree.instances[0].pointer);
							return tree.instances;
						}
						case "system.loadUnmanagedDLL": { return new List<Variable>(); }
						case "system.messageBox":{ return messageBox(tree); }
						case "system.modifySelectedIndex":{ return modifySelectedIndex(tree); }
						case "system.modifyText":{ return modifyText(tree); }
						case "system.PDF":{ return PDF(tree); }
						case "system.receiveEmail":{ return receiveEmail(tree); }
						case "system.sendEmail":{ return sendEmail(tree); }
						case "system.speak":{ return speak(tree); }
						case "system.stop":{ if(startPoint==-2)exception(tree, "Stop..."); return new List<Variable>(); }
						case "system.type":
						{
							createInstance(tree, "string");
							fixed(void* p = Encoding.GetEncoding("shift_jis").GetBytes(exec(tree.GetChild(1)).type + "\0"))
								Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(p, tree.instances[0].pointer);
						} return tree.instances;
						case "system.upload":
						{
							var url = Unmanaged.I.getString(exec(tree.GetChild(1)).pointer);
							var filename = Unmanaged.I.getString(exec(tree.GetChild(2)).pointer);
							var username = Unmanaged.I.getString(exec(tree.GetChild(3)).pointer);
							var password = Unmanaged.I.getString(exec(tree.GetChild(4)).pointer);
							
							// https://msdn.microsoft.com/en-us/library/system.net.ftpwebrequest%28v=vs.110%29.aspx?f=255&MSPPError=-2147217396
							// Get the object used to communicate with the server.
							FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url + "/" + Path.GetFileName(filename));
							request.Method = WebRequestMethods.Ftp.UploadFile;
							request.Credentials = new NetworkCredential(username, password);
							// Copy the contents of the file to the request stream.
							byte[] fileContents = System.IO.File.ReadAllBytes(filename);
							request.ContentLength = fileContents.Length;
							using (Stream requestStream = request.GetRequestStream())
							{
								requestStream.Write(fileContents, 0, fileContents.Length);
							}
							
							FtpWebResponse response = (FtpWebResponse)request.GetResponse();
							Unmanaged.I.print("Upload File Complete, status " + response.StatusDescription);
							response.Close();
							return new List<Variable>();
						}
						case "system.view":{ return view(tree); }
					}
					exception(tree, "\"" + tree.functionName + "\" doesn't exist");
				} return null;
				default: return null;
			}
		}
		public static unsafe Variable createInstance(string type)
		{
			return new Variable(type, Unmanaged.I.entry<Unmanaged.p>("create__" + type).Invoke());
		}
		public unsafe void createInstance(IxverenTree tree, string type)
		{
			var instances = tree.instances;
			if(0!=instances.Count && instances[0].type!=type)
			{
				Unmanaged.I.entry<Unmanaged.vp>("delete__" + instances[0].type).Invoke(instances[0].pointer);
				instances.Clear();
			}
			if(0==instances.Count) instances.Add(createInstance(type));
		}
		// "Math.DISTANCE" -> "Cpp\\modules\\Math\\DISTANCE"
		public static string functionNameToFile(string name)
		{
			return @"..\..\..\..\..\Cpp\modules\" + name.Replace(".", "\\");
		}
		protected virtual List<Variable> close(IxverenTree tree){ exception(tree, "\"" + "close" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> createMD5Hash(IxverenTree tree){ exception(tree, "\"" + "createMD5Hash" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getApplicationDirectory(IxverenTree tree){ exception(tree, "\"" + "getApplicationDirectory" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getApplicationName(IxverenTree tree){ exception(tree, "\"" + "getApplicationName" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getArguments(IxverenTree tree){ exception(tree, "\"" + "getArguments" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getCurrentDirectory(IxverenTree tree){ exception(tree, "\"" + "getCurrentDirectory" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getGoogleDrive(IxverenTree tree){ exception(tree, "\"" + "getGoogleDrive" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getIPAddress(IxverenTree tree){ exception(tree, "\"" + "getIPAddress" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getRootDirectory(IxverenTree tree){ exception(tree, "\"" + "getRootDirectory" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getScript(IxverenTree tree){ exception(tree, "\"" + "getScript" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> getScriptName(IxverenTree tree){ exception(tree, "\"" + "getScriptName" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> isVisible(IxverenTree tree){ exception(tree, "\"" + "isVisible" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> messageBox(IxverenTree tree){ exception(tree, "\"" + "messageBox" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> modifySelectedIndex(IxverenTree tree){ exception(tree, "\"" + "modifySelectedIndex" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> modifyText(IxverenTree tree){ exception(tree, "\"" + "modifyText" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> parallel(IxverenTree tree, string name){ exception(tree, "\"" + name + "\" is not implemented"); return null; }
		protected virtual List<Variable> PDF(IxverenTree tree){ exception(tree, "\"" + "PDF" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> receiveEmail(IxverenTree tree){ exception(tree, "\"" + "receiveEmail" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> sendEmail(IxverenTree tree){ exception(tree, "\"" + "sendEmail" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> speak(IxverenTree tree){ exception(tree, "\"" + "speak" + "()\" is not implemented"); return null; }
		protected virtual List<Variable> ui(IxverenTree tree, string name){ exception(tree, "\"" + "ui.*()\" is not implemented"); return null; }
		protected virtual List<Variable> view(IxverenTree tree){ exception(tree, "\"" + "view" + "()\" is not implemented"); return null; }
		protected virtual Boolean autoCodeGenerator(IxverenTree tree, Variable[] inVar){ exception(tree, "\"" + "autoCodeGenerator" + "()\" is not implemented"); return false; }
		protected unsafe Variable FOREACH(IxverenTree tree)
		{
			var mapOrVector = exec(tree.GetChild(1));
			try
			{
				for(int i = Unmanaged.I.entry<Unmanaged.ip>("size__" + mapOrVector.type).Invoke(mapOrVector.pointer), ie = 0; ie < i; ++ie)
				{
					void* pointer;
					var index = mapOrVector.type.Substring(mapOrVector.type.StartsWith("vector_") ? 7 : 11);
					pointer = Unmanaged.I.entry<Unmanaged.ppp>((mapOrVector.type.StartsWith("vector_") ? "getByIndex__" : "getByPosition__") + mapOrVector.type).Invoke(mapOrVector.pointer, &ie);
					currentScope[tree.GetChild(0).index] = new Variable(index.TrimEnd('\0'), pointer);
					try{ exec(tree.GetChild(2)); }catch(ContinueException){}
				}
			}
			catch(BreakException){}
			return null;
		}
		protected virtual Variable foreachParallel(IxverenTree tree){ exception(tree, "\"" + "foreachParallel" + "()\" is not implemented"); return null; }
		protected virtual Variable unknownVariable(IxverenTree tree){ exception(tree, "\"" + tree.Text + "\" is unknown"); return null; }
		TYPE functionPointer<TYPE>(IxverenTree tree, string functionName)
		{
			if(tree.functionName!=functionName)
			{
				tree.functionName=functionName;
				try{ tree.functionPointer = Marshal.GetDelegateForFunctionPointer(Unmanaged.I.entries[functionName], typeof(TYPE)); }
				catch{ tree.functionName = ""; exception(tree, "\"" + functionName + "()\" is not implemented"); }
			}
			return (TYPE)tree.functionPointer;
		}
		private unsafe delegate void vpp(void* a, void* b);
		private unsafe delegate void vppp(void* a, void* b, void* c);
		private unsafe delegate void vppps(void* a, void* b, void* c, [MarshalAs(UnmanagedType.LPWStr)] string d);
		unsafe Variable operation(IxverenTree tree, string operation)
		{
			var child1Value = exec(tree.GetChild(0));
			var child2Value = exec(tree.GetChild(1));
			var functionName = operation + "__" + child1Value.type + "__" + child2Value.type + "__";
			try
			{
				createInstance(tree, Unmanaged.I.entryTypes[functionName]);
			}
			catch { exception(tree, "\"" + functionName + "\" is not implemented"); }
			functionPointer<vppp>(tree, functionName + tree.instances[0].type).Invoke(child1Value.pointer, child2Value.pointer, tree.instances[0].pointer);
			return tree.instances[0];
		}
		protected unsafe void receive(string type, void* pointer, TcpClient client)
		{
			fixed(void* valueFromServer = NetworkUtility.receive(client, -1))
			Unmanaged.I.entry<Unmanaged.vpp>("set__" + type).Invoke(valueFromServer, pointer);
		}
		protected unsafe void send(string type, void* pointer, TcpClient client)
		{
			NetworkUtility.send(client, type);
			var buffer = new Byte[Unmanaged.I.entry<Unmanaged.ip>("dataSize__" + type).Invoke(pointer)];
			fixed(void* bufferp = buffer) Unmanaged.I.entry<Unmanaged.vpp>("get__" + type).Invoke(pointer, bufferp);
			NetworkUtility.send(client, buffer);
		}
		public static void traverse(IxverenTree tree, functionForTraverse function)
		{
			if(tree!=null)
			{
				function(tree);
				for(var i=0; i<tree.ChildCount; ++i) traverse(tree.GetChild(i), function);
			}
		}
	}
}
