/*
 * Declares the reads of access rules and the security descriptor that FileInfo exposes for a file.
 */
using System;
using System.Security.AccessControl;

namespace powerJobs.Common {
	public interface ICommonObjectSecurity {
		AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited, Type targetType);
		byte[] GetSecurityDescriptorBinaryForm();
	}
}
