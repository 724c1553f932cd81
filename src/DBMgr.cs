using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Holds every data table. Each table is a file DataBase/<Table>.txt read through CsvReader: CSV
/// whose first line is a header and whose columns follow the row class's constructor. Enums are
/// written by member name and List<int> columns as numbers joined by '|'.
/// </summary>
public class DBMgr : SingleTon<DBMgr>
{
    // DBItem and DBSkill rows have no name column: the name is the text whose id is this
    // base plus the row's Index, filled in by LanguageSetting.
    const int ItemNameText = 1000002000;
    const int SkillNameText = 1000003000;

    private DBAll m_DBAll;
    private Language m_Language;

    /// <summary>
    /// Every DBGacha row in file order; rolls take the first row of a group whose Percent is above
    /// them.
    /// </summary>
    public List<DBGacha> GachaList { get; private set; }

    public bool Initialize()
    {
        m_DBAll = new DBAll();
        GachaList = new List<DBGacha>();

        return m_DBAll.Initialize();
    }

    /// <summary>
    /// Reads every table but DBLocalizing, which LoadLocalizing reads at the title.
    /// </summary>
    public bool LoadDataBase()
    {
        foreach (KeyValuePair<Type, Dictionary<int, IDB>> table in m_DBAll.Db)
        {
            if (table.Key == typeof(DBLocalizing))
                continue;

            LoadTable(table.Key, table.Value);
        }

        return true;
    }

    public bool LoadLocalizing()
    {
        LoadTable(typeof(DBLocalizing), m_DBAll.Db[typeof(DBLocalizing)]);

        return true;
    }

    /// <summary>
    /// GetText answers in lang from now on, and the rows named from the text table get their name.
    /// </summary>
    public void LanguageSetting(Language lang)
    {
        m_Language = lang;

        foreach (IDB idb in m_DBAll.Db[typeof(DBItem)].Values)
            ((DBItem)idb).Name = GetText(ItemNameText + idb.Index);

        foreach (IDB idb in m_DBAll.Db[typeof(DBSkill)].Values)
            ((DBSkill)idb).Name = GetText(SkillNameText + idb.Index);
    }

    public string GetText(int index)
    {
        DBLocalizing text = (DBLocalizing)m_DBAll.Db[typeof(DBLocalizing)][index];
        return text.Name[m_Language];
    }

    public T Get<T>(int index) where T : class, IDB
    {
        IDB idb = null;
        m_DBAll.Db[typeof(T)].TryGetValue(index, out idb);
        return idb as T;
    }

    public Dictionary<int, T> GetAll<T>() where T : class, IDB
    {
        Dictionary<int, T> all = new Dictionary<int, T>();
        foreach (KeyValuePair<int, IDB> row in m_DBAll.Db[typeof(T)])
            all.Add(row.Key, (T)row.Value);

        return all;
    }

    /// <summary>
    /// Builds one row per CSV line (the header line skipped) with the row class's constructor,
    /// each field converted to its parameter's type.
    /// </summary>
    private void LoadTable(Type type, Dictionary<int, IDB> table)
    {
        string[] lines = CsvReader.Read(type.Name + ".csv").Split('\n');
        ConstructorInfo ctor = type.GetConstructors()[0];
        ParameterInfo[] parameters = ctor.GetParameters();

        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length == 0)
                continue;

            string[] fields = line.Split(',');
            object[] args = new object[parameters.Length];
            for (int k = 0; k < parameters.Length; k++)
                args[k] = Parse(parameters[k].ParameterType, fields[k]);

            IDB idb = (IDB)ctor.Invoke(args);
            table.Add(idb.Index, idb);

            if (idb is DBGacha)
                GachaList.Add((DBGacha)idb);
        }
    }

    private object Parse(Type type, string field)
    {
        if (type == typeof(string))
            return field;

        if (type.IsEnum)
            return Enum.Parse(type, field);

        if (type == typeof(BigInteger))
            return new BigInteger(field, 10);

        if (type == typeof(List<int>))
        {
            List<int> list = new List<int>();
            foreach (string value in field.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                list.Add(int.Parse(value, CultureInfo.InvariantCulture));

            return list;
        }

        return Convert.ChangeType(field, type, CultureInfo.InvariantCulture);
    }
}
