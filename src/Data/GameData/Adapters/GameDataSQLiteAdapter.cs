/*
 * Builds the game catalogue by running the SQL text of the gamedata text asset against a fresh
 * in-memory SQLite database, then reading each table back into GameData. Packs are loaded before
 * levels because each level is created with the id of its pack. Rows of packs, levels, game modes
 * and hints whose Create call returns false are logged and skipped. Achievements, leaderboards and
 * languages are added without that check. The database exists only while LoadGameData runs.
 */
using System;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace Tortavel.Kubiko.Data.GameData.Adapters
{
	/// <summary>
	/// Runs the game database shipped as SQL text (Resources/gamedata) into an in-memory SQLite
	/// database, then fills a GameData from its tables through the Create methods.
	/// </summary>
	public class GameDataSQLiteAdapter : IGameDataAdapter
	{
		private const string DATABASE_RESOURCE = "gamedata";

		public GameData LoadGameData()
		{
			GameData data = new GameData();

			// A ":memory:" database lives only as long as this one connection, so the script must
			// run on it before any query. Disposing the connection at the end of the using block
			// discards the database.
			using(SqliteConnection connection = new SqliteConnection("Data Source=:memory:"))
			{
				connection.Open();
				// The whole resource is a single command text holding every statement, and
				// ExecuteNonQuery runs them in turn.
				Command(connection, Resources.Load<TextAsset>(DATABASE_RESOURCE).text).ExecuteNonQuery();

				// The getters' indexes follow the order of the SELECT list, so a column added or
				// moved there must be moved in the Create call too. ORDER BY position makes packs
				// arrive in position order. The three colour columns go straight into Color, whose
				// alpha is left at 1.
				using(SqliteDataReader r = Query(connection, "SELECT id, position, enabled, name, background, icon, stars_to_unlock, color_r, color_g, color_b, decals FROM levelpacks ORDER BY position"))
					while(r.Read())
						Check(data.CreateLevelPack(r.GetInt32(0), r.GetInt32(1), r.GetBoolean(2), Text(r, 3), Text(r, 4), Text(r, 5), r.GetInt32(6), new Color(r.GetFloat(7), r.GetFloat(8), r.GetFloat(9)), Text(r, 10)), "level pack", r);

				// Levels are read sorted by position across all packs, so each pack receives its
				// own levels in ascending position.
				using(SqliteDataReader r = Query(connection, "SELECT id, position, enabled, levelpack_id, file, name, format, x_groups, y_groups, z_groups, x_rotations, y_rotations, z_rotations, background_distance, camera_size, scale, rotations, random_rotations, max_rotations, wikipedia, dof_focus_height, dof_focus_distance, dof_aperture, background, camera_angle_x FROM levels ORDER BY position"))
					while(r.Read())
						Check(data.CreateLevelInLevelPack(r.GetInt32(0), r.GetInt32(1), r.GetBoolean(2), r.GetInt32(3), Text(r, 4), Text(r, 5), Text(r, 6), Text(r, 7), Text(r, 8), Text(r, 9), r.GetInt32(10), r.GetInt32(11), r.GetInt32(12), r.GetFloat(13), r.GetFloat(14), r.GetFloat(15), Text(r, 16), r.GetInt32(17), r.GetInt32(18), r.GetBoolean(19), r.GetFloat(20), r.GetFloat(21), r.GetFloat(22), Text(r, 23), r.GetFloat(24)), "level", r);

				using(SqliteDataReader r = Query(connection, "SELECT id, enabled, name, is_default, start_score, score_per_second, seconds_for_three_stars, seconds_for_two_stars, seconds_for_one_star, score_for_hint_use, start_coins, coins_per_second, coins_per_hint_use, score_difficulty_modifier, stars_difficulty_modifier, score_for_rotation FROM gamemodes ORDER BY id"))
					while(r.Read())
						Check(data.CreateGameMode(r.GetInt32(0), r.GetBoolean(1), Text(r, 2), r.GetBoolean(3), r.GetInt32(4), r.GetInt32(5), r.GetInt32(6), r.GetInt32(7), r.GetInt32(8), r.GetInt32(9), r.GetInt32(10), r.GetFloat(11), r.GetFloat(12), r.GetFloat(13), r.GetFloat(14), r.GetInt32(15)), "game mode", r);

				using(SqliteDataReader r = Query(connection, "SELECT id, enabled, name, price FROM hints ORDER BY id"))
					while(r.Read())
						Check(data.CreateHint(r.GetInt32(0), r.GetBoolean(1), Text(r, 2), r.GetInt32(3)), "hint", r);

				// These rows are not passed through Check, so no warning is logged for them.
				using(SqliteDataReader r = Query(connection, "SELECT id, enabled, position, icon, title, description, description_unlocked, unlock_condition, ios_gamecenter_id, mac_gamecenter_id, googleplay_gameservice_id, levelpack_id, find_first_numbers_amount, find_first_numbers_time, complete_level_in_time FROM achievements ORDER BY position"))
					while(r.Read())
						data.CreateAchievement(r.GetInt32(0), r.GetBoolean(1), r.GetInt32(2), Text(r, 3), Text(r, 4), Text(r, 5), Text(r, 6), Text(r, 7), Text(r, 8), Text(r, 9), Text(r, 10), r.GetInt32(11), r.GetInt32(12), r.GetFloat(13), r.GetFloat(14));

				using(SqliteDataReader r = Query(connection, "SELECT id, enabled, position, title, ios_gamecenter_id, mac_gamecenter_id, googleplay_gameservice_id, levelpack_id FROM leaderboards ORDER BY position"))
					while(r.Read())
						data.CreateLeaderboard(r.GetInt32(0), r.GetBoolean(1), r.GetInt32(2), Text(r, 3), Text(r, 4), Text(r, 5), Text(r, 6), r.GetInt32(7));

				using(SqliteDataReader r = Query(connection, "SELECT id, enabled, position, name, code FROM languages ORDER BY position"))
					while(r.Read())
						data.CreateLanguage(r.GetInt32(0), r.GetBoolean(1), r.GetInt32(2), Text(r, 3), Text(r, 4));
			}

			return data;
		}

		private static SqliteCommand Command(SqliteConnection connection, string sql)
		{
			SqliteCommand command = connection.CreateCommand();
			command.CommandText = sql;
			return command;
		}

		private static SqliteDataReader Query(SqliteConnection connection, string sql)
		{
			return Command(connection, sql).ExecuteReader();
		}

		/// <summary>
		/// A NULL column reads as null.
		/// </summary>
		private static string Text(SqliteDataReader r, int column)
		{
			return r.IsDBNull(column) ? null : r.GetString(column);
		}

		/// <summary>
		/// A row the catalogue refuses (a duplicate id, or a level of an unknown pack) is left out
		/// with a warning.
		/// </summary>
		private static void Check(bool created, string what, SqliteDataReader r)
		{
			// r.GetInt32(0) is the row's id, since every SELECT whose rows are checked lists id
			// first.
			if(!created)
				Debug.LogWarning("Game data: refused " + what + " " + r.GetInt32(0));
		}
	}
}
