/*
 * Matches request strings against regular-expression route paths. It returns the non-empty
 * captured groups as arguments, or null when there is no match. ModuleTest and PathRouterTest
 * exercise it, one through a menu module with a sample controller and one through a table of paths
 * and requests, and both log the results.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Obdalio.Modules.Menu
{
	public class PathRouter
	{
		/// <summary>
		/// Checks whether routing matches.
		/// </summary>
		/// <param name="request">request</param>
		/// <param name="path">path to check against</param>
		public static string[] match (string request, string path) {
			List<string> args = new List<string> ();
			// Wrapping the path in ^ and $ makes the whole request match. For example,
			// "test/22/view" against test/(\d+)/(view|edit|delete) yields ["22", "view"].
			MatchCollection col = Regex.Matches (request, "^"+path+"$");
			foreach(System.Text.RegularExpressions.Match m in col) {
				for(int i=1;i<m.Groups.Count;i++) {
					// Empty captures, such as an optional group that took nothing, are skipped,
					// which shifts the positions of later arguments.
					if(m.Groups[i].Value.Length > 0)
						args.Add(m.Groups[i].Value);
				}
				// Only the first match is used. A path without groups, such as "test/b", returns
				// an empty array rather than null, which still counts as a match.
				return args.ToArray();
			}
			return null; //No match
		}
	}
	public class ModuleTest {
		public static void run () {
			Module r = new Module();
			r.Init();
			
			r.Add(new MC1());
			
			// This logs True when MC1 answers with Ok. The next check logs True when Ok is absent,
			// because "a" fails \d+.
			Debug.Log(!((r.Execute("test/22/view")
				& ExecutionResult.Ok) == 0));
			Debug.Log( ((r.Execute("test/a/view")
				& ExecutionResult.Ok) == 0));
		}
		
		public class MC1 : AController {
			public override string Path { get { return @"test/(\d+)/(view|edit|delete)"; } }

			public override ExecutionResult Execute (params object[] args)
			{
				string message=string.Empty;
				foreach(object obj in args) {
					message += (string)obj+", ";	
				}
				Debug.Log(message);
				
				return ExecutionResult.Ok;
			}
			
			public override void Init() {
				//nada
			}
		}
	}
	public class PathRouterTest {
		
		public static string[] paths = { "test", "test/b", "test/(a|b)/start", "test/([a-zA-Z^/])/start", "test/([a-zA-Z^/])/start/(afterLoad|beforeLoad)" };
		public static string[] requests = { "a", "test/b", "test/c/start", "test/c/start/beforeLoad"  };
		
		public static void run () {
			foreach(string r in requests) {
				foreach(string p in paths) {
					string[] m = PathRouter.match(r, p);
					if(m != null)
						showArgs(p,m);
				}
			}
		}

		public static void showArgs (string path, params object[] args) {
			string message = "Found in "+path+": ";
			foreach(string s in args) {
				message += s+", ";	
			}
			Debug.Log(message);
		}
	}
}
