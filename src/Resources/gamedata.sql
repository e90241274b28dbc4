-- The game database: level packs and their levels, game modes, hints, achievements, leaderboards
-- and languages. Read by GameDataSQLiteAdapter into an in-memory SQLite database.

CREATE TABLE levelpacks (id INTEGER, position INTEGER, enabled INTEGER, name TEXT, background TEXT, icon TEXT, stars_to_unlock INTEGER, color_r REAL, color_g REAL, color_b REAL, decals TEXT);
INSERT INTO levelpacks VALUES
(1, 1, 1, 'Pack 1', 'background_1', 'levelpack_1', 0, 0.95, 0.45, 0.30, ''),
(2, 2, 1, 'Pack 2', 'background_2', 'levelpack_2', 6, 0.30, 0.65, 0.95, ''),
(3, 3, 1, 'Pack 3', 'background_3', 'levelpack_3', 0, 0.45, 0.85, 0.40, '');

CREATE TABLE levels (id INTEGER, position INTEGER, enabled INTEGER, levelpack_id INTEGER, file TEXT, name TEXT, format TEXT, x_groups TEXT, y_groups TEXT, z_groups TEXT, x_rotations INTEGER, y_rotations INTEGER, z_rotations INTEGER, background_distance REAL, camera_size REAL, scale REAL, rotations TEXT, random_rotations INTEGER, max_rotations INTEGER, wikipedia INTEGER, dof_focus_height REAL, dof_focus_distance REAL, dof_aperture REAL, background TEXT, camera_angle_x REAL);
INSERT INTO levels VALUES
(1, 1, 1, 1, 'level_1', 'Level 1', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 2, 12, 0, 1, 10, 2.8, 'background_1', 30),
(2, 2, 1, 1, 'level_2', 'Level 2', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 3, 14, 0, 1, 10, 2.8, 'background_1', 30),
(3, 3, 1, 1, 'level_3', 'Level 3', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 4, 16, 0, 1, 10, 2.8, 'background_1', 30),
(4, 1, 1, 2, 'level_4', 'Level 4', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 2, 12, 0, 1, 10, 2.8, 'background_2', 30),
(5, 2, 1, 2, 'level_5', 'Level 5', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 3, 14, 0, 1, 10, 2.8, 'background_2', 30),
(6, 3, 1, 2, 'level_6', 'Level 6', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 4, 16, 0, 1, 10, 2.8, 'background_2', 30),
(7, 1, 1, 3, 'level_7', 'Level 7', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 2, 12, 0, 1, 10, 2.8, 'background_3', 30),
(8, 2, 1, 3, 'level_8', 'Level 8', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 3, 14, 0, 1, 10, 2.8, 'background_3', 30),
(9, 3, 1, 3, 'level_9', 'Level 9', 'vox', '0,1,2', '0,1,2', '0,1,2', 1, 1, 1, 10, 5, 1, '', 4, 16, 0, 1, 10, 2.8, 'background_3', 30);

CREATE TABLE gamemodes (id INTEGER, enabled INTEGER, name TEXT, is_default INTEGER, start_score INTEGER, score_per_second INTEGER, seconds_for_three_stars INTEGER, seconds_for_two_stars INTEGER, seconds_for_one_star INTEGER, score_for_hint_use INTEGER, start_coins INTEGER, coins_per_second REAL, coins_per_hint_use REAL, score_difficulty_modifier REAL, stars_difficulty_modifier REAL, score_for_rotation INTEGER);
INSERT INTO gamemodes VALUES
(1, 1, 'default', 1, 1000, 5, 60, 120, 240, 100, 10, 0.1, 5, 0.5, 0.5, 10);

CREATE TABLE hints (id INTEGER, enabled INTEGER, name TEXT, price INTEGER);
INSERT INTO hints VALUES
(1, 1, 'simple', 10);

CREATE TABLE achievements (id INTEGER, enabled INTEGER, position INTEGER, icon TEXT, title TEXT, description TEXT, description_unlocked TEXT, unlock_condition TEXT, ios_gamecenter_id TEXT, mac_gamecenter_id TEXT, googleplay_gameservice_id TEXT, levelpack_id INTEGER, find_first_numbers_amount INTEGER, find_first_numbers_time REAL, complete_level_in_time REAL);
INSERT INTO achievements VALUES
(1, 1, 1, 'achievement_1', 'ACHIEVEMENT_1_TITLE', 'ACHIEVEMENT_1_DESCRIPTION', 'ACHIEVEMENT_1_DESCRIPTION_UNLOCKED', 'CompleteLevelPack', 'achievement.1', 'achievement.1', 'ach_1', 1, 0, 0, 0),
(2, 1, 2, 'achievement_2', 'ACHIEVEMENT_2_TITLE', 'ACHIEVEMENT_2_DESCRIPTION', 'ACHIEVEMENT_2_DESCRIPTION_UNLOCKED', 'CompleteLevelInTime', 'achievement.2', 'achievement.2', 'ach_2', 0, 0, 0, 30),
(3, 1, 3, 'achievement_3', 'ACHIEVEMENT_3_TITLE', 'ACHIEVEMENT_3_DESCRIPTION', 'ACHIEVEMENT_3_DESCRIPTION_UNLOCKED', 'CompleteGame', 'achievement.3', 'achievement.3', 'ach_3', 0, 0, 0, 0);

CREATE TABLE leaderboards (id INTEGER, enabled INTEGER, position INTEGER, title TEXT, ios_gamecenter_id TEXT, mac_gamecenter_id TEXT, googleplay_gameservice_id TEXT, levelpack_id INTEGER);
INSERT INTO leaderboards VALUES
(1, 1, 1, 'Pack 1', 'leaderboard.1', 'leaderboard.1', 'lb_1', 1),
(2, 1, 2, 'Pack 2', 'leaderboard.2', 'leaderboard.2', 'lb_2', 2),
(3, 1, 3, 'Pack 3', 'leaderboard.3', 'leaderboard.3', 'lb_3', 3),
(4, 1, 4, 'Total', 'leaderboard.4', 'leaderboard.4', 'lb_4', 0);

CREATE TABLE languages (id INTEGER, enabled INTEGER, position INTEGER, name TEXT, code TEXT);
INSERT INTO languages VALUES
(1, 1, 1, 'English', 'EN'),
(2, 1, 2, 'Deutsch', 'DE'),
(3, 1, 3, 'Français', 'FR'),
(4, 1, 4, 'Español', 'ES'),
(5, 1, 5, 'Português', 'PT'),
(6, 1, 6, 'Italiano', 'IT'),
(7, 1, 7, 'Русский', 'RU'),
(8, 1, 8, '中文', 'ZH'),
(9, 1, 9, '한국어', 'KO'),
(10, 1, 10, '日本語', 'JA'),
(11, 1, 11, 'Українська', 'UK'),
(12, 1, 12, 'Čeština', 'CS'),
(13, 1, 13, 'Türkçe', 'TR');
