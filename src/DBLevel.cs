/*
 * Holds a level row's price and increment as strings and converts them to BigInteger on first
 * read, caching the results in the public m_Price and m_BigInc fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DBLevel : IDB
{
	public int Index { get; private set; }
	public string S_Price { get; private set; }
	public string S_Inc { get; private set; }

	public List<BigInteger> m_Price;
	public List<BigInteger> Price
	{
		get
		{
			if (m_Price == null)
			{
				if (m_Price == null)
				{
					m_Price = new List<BigInteger>();

					BigInteger m = Util.ParseBigInteger(S_Price, 10);
					// Each tier is 110% of the previous one, truncated: a base of 1000 gives 1000,
					// 1100, 1210, 1331, 1464, 1610.
					BigInteger m2 = (m * 110) / 100;
					BigInteger m3 = (m2 * 110) / 100;
					BigInteger m4 = (m3 * 110) / 100;
					BigInteger m5 = (m4 * 110) / 100;
					BigInteger m6 = (m5 * 110) / 100;
					m_Price.Add(m);
					m_Price.Add(m2);
					m_Price.Add(m3);
					m_Price.Add(m4);
					m_Price.Add(m5);
					m_Price.Add(m6);
				}
			}

			return m_Price;
		}
	}

	public BigInteger m_BigInc;
	public BigInteger BigInc
	{
		get
		{
			// Zero marks the not-yet-computed state, so a zero increment or an Index below 100 is
			// re-evaluated on every read.
			if (m_BigInc == 0)
			{
				if (Index >= 100 && Index < 709)
				{
					if (S_Inc.Contains("."))
						S_Inc = S_Inc.Remove(S_Inc.IndexOf("."));

					m_BigInc = new BigInteger(S_Inc, 10);
				}
				else if (Index >= 709)
				{
					m_BigInc = Util.ParseBigInteger(S_Inc, 10);
				}
			}

			return m_BigInc;
		}
	}

	public DBLevel(int index, string s_price, string s_inc)
	{
		Index = index;
		S_Price = s_price;
		S_Inc = s_inc;

		m_Price = null;
		m_BigInc = 0;
	}
}
