/*
 * Adapts a CommonObjectSecurity object from System.Security.AccessControl to ICommonObjectSecurity
 * by forwarding both calls to it unchanged. FileInfo.GetAccessControl builds one around the
 * security object of a file.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.AccessControl;
using PostSharp.Patterns.Diagnostics;

namespace powerJobs.Common {
	[ExcludeFromCodeCoverage]
	[Log(AttributeExclude = true)]
	public class CommonObjectSecurityImpl : ICommonObjectSecurity {
		private readonly CommonObjectSecurity _commonObjectSecurityFacade;

		#region Constructors
		public CommonObjectSecurityImpl(CommonObjectSecurity commonObjectSecurity) {
			this._commonObjectSecurityFacade = commonObjectSecurity;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// targetType chooses how rule identities are returned, for example typeof(NTAccount) for
		/// account names or typeof(SecurityIdentifier) for SIDs.
		/// </summary>
		public AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited, Type targetType) => _commonObjectSecurityFacade.GetAccessRules(includeExplicit, includeInherited, targetType);
		public byte[] GetSecurityDescriptorBinaryForm() => _commonObjectSecurityFacade.GetSecurityDescriptorBinaryForm();
		#endregion
	}
}
