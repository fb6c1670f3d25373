/*
 * Holds a volume name and a filer name; two instances are equal when both names compare equal with
 * case-sensitive String.Compare, and the hash is the sum of both names' hashes.
 */
using System;

internal class CSourceVolDetails : IEquatable<CSourceVolDetails>
{
	public string m_strVolName;
	public string m_strFilerName;

	public CSourceVolDetails()
	{
	}

	public virtual bool Equals(CSourceVolDetails objVolDetails)
	{
		int nTemp;
		int nTemp1;

		nTemp = String.Compare(m_strVolName, objVolDetails.m_strVolName);
		nTemp1 = String.Compare(m_strFilerName, objVolDetails.m_strFilerName);
		if ((0 == nTemp) && (0 == nTemp1))
		{
			return true;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return m_strFilerName.GetHashCode() + m_strVolName.GetHashCode();
	}
}
