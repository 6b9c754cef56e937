// Stands in for SQLiteUnityKit (SqliteDatabase, DataTable, DataRow), here over the Microsoft.Data.Sqlite package:
// the queries run for real on a SQLite file in the player's persistent data folder. As the kit does, a database
// missing there is made from the one the game ships in StreamingAssets, which is kept here as its SQL text
// (<name>.sql).
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
	readonly string dbName;

	public SqliteDatabase(string dbName)
	{
		this.dbName = dbName;
	}

	public void ExecuteNonQuery(string query)
	{
		using SqliteConnection connection = Open();
		using SqliteCommand command = connection.CreateCommand();
		command.CommandText = query;
		command.ExecuteNonQuery();
	}

	public DataTable ExecuteQuery(string query)
	{
		using SqliteConnection connection = Open();
		using SqliteCommand command = connection.CreateCommand();
		command.CommandText = query;
		using SqliteDataReader reader = command.ExecuteReader();
		var table = new DataTable();
		for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i));
		while (reader.Read())
		{
			var row = new DataRow();
			for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
			table.Rows.Add(row);
		}
		return table;
	}

	/// <summary>Opens the database in the persistent data folder (the folder of the player's current run).</summary>
	SqliteConnection Open()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		string path = Path.Combine(Application.persistentDataPath, dbName);
		bool created = !File.Exists(path);
		var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
		connection.Open();
		string shipped = Path.Combine(Application.streamingAssetsPath, dbName + ".sql");
		if (created && File.Exists(shipped))
		{
			using SqliteCommand command = connection.CreateCommand();
			command.CommandText = File.ReadAllText(shipped);
			command.ExecuteNonQuery();
		}
		return connection;
	}
}

public class DataTable
{
	public List<string> Columns { get; } = new List<string>();
	public List<DataRow> Rows { get; } = new List<DataRow>();
}

public class DataRow : Dictionary<string, object>
{
}
