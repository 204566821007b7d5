/*
 * Creates the session server client by scanning each non-dynamic assembly loaded in the current
 * AppDomain for a class whose ProgIdAttribute value equals PROG_ID. The first match is built with
 * its parameterless constructor and cast to ISessionCom, and no match throws TypeLoadException.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SyvonixExchange
{
	/// <summary>Creates the session server's client object by its ProgId: the class that carries [ProgId(PROG_ID)] among the loaded assemblies.</summary>
	public sealed class SessionComFactory
	{
		public const string PROG_ID = "SessionServer.SessionCom";

		public static ISessionCom GetClientSession()
		{
			foreach (Assembly oAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (oAssembly.IsDynamic) continue;
				Type[] types;
				// When some types fail to load, the exception still gives the ones that loaded,
				// with null in place of the others.
				try { types = oAssembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type oType in types)
				{
					if (oType == null) continue;
					ProgIdAttribute oProgId = (ProgIdAttribute)Attribute.GetCustomAttribute(oType, typeof(ProgIdAttribute));
					if (oProgId != null && oProgId.Value == PROG_ID)
						return (ISessionCom)Activator.CreateInstance(oType);
				}
			}
			throw new TypeLoadException("No class has the ProgId " + PROG_ID + ".");
		}
	}
}
