/*
 * Maps one localizing row's index to its text in each of fourteen languages, taking one
 * constructor argument per language.
 */
using System;
using System.Collections.Generic;

public class DBLocalizing : IDB
{
	public int Index { get; private set; }
	public Dictionary<Language, string> Name { get; private set; }

	public DBLocalizing(int index, string name_kr, string name_us, string name_ja, string name_fr, string name_ru, string name_pt, string name_de, string name_es, string name_th, string name_it, string name_id, string name_vi, string name_zht, string name_zhs)
	{
		Index = index;
		// Name is always null in a new object, so this branch always runs.
		if (Name == null)
		{
			Name = new Dictionary<Language, string>();
		}

		// Each Language key is added once; Dictionary.Add would throw on a repeated key.
		Name.Add(Language.KR, name_kr);
		Name.Add(Language.US, name_us);
		Name.Add(Language.JA, name_ja);
		Name.Add(Language.FR, name_fr);
		Name.Add(Language.RU, name_ru);
		Name.Add(Language.PT, name_pt);
		Name.Add(Language.DE, name_de);
		Name.Add(Language.ES, name_es);
		Name.Add(Language.TH, name_th);
		Name.Add(Language.IT, name_it);
		Name.Add(Language.ID, name_id);
		Name.Add(Language.VI, name_vi);
		Name.Add(Language.ZH_T, name_zht);
		Name.Add(Language.ZH_S, name_zhs);
	}
}
