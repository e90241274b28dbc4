/*
 * Holds one level's saved progress: an id, an unlock flag and a list of completion records, with
 * one record added per finish. Queries pick the record with the highest score for a game mode, or
 * across all records when the mode id is 0, and return 0 when there is none. Merge folds another
 * copy into this one by record UUID, so records from both sides survive and matching records are
 * merged in place.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Tortavel.Kubiko.Data.PlayerData.Models
{
    [SerializeAll]
    public class LevelState:ISyncModelInterface<LevelState>
    {
		/****************************************************************
		 * Variables
		 ****************************************************************/
        string _uuid;

        int _id;
        /// <summary>
        /// Grows by one record for each Complete call and by each unmatched record in Merge.
        /// Nothing here removes entries.
        /// </summary>
        List<LevelCompletionData> _completionData;
        bool _unlocked;

		/****************************************************************
		 * Public
		 ****************************************************************/
        public LevelState()
        {
            // Every new instance gets a fresh random UUID, and the id constructor chains here, so
            // it does too.
            _uuid = System.Guid.NewGuid().ToString();
            _unlocked = false;

            _completionData = new List<LevelCompletionData>();
        }

        public LevelState(int id)
            : this()
        {
            _id = id;
        }

        public void Complete(int gameModeID, float playtime, List<int> hintsUsed, int rotations, int difficulty, bool completedInEndlessMode)
        {
            // A repeat in the same mode appends another record instead of replacing the old one,
            // so every attempt is kept and the best is chosen when the data is read.
            LevelCompletionData compData = new LevelCompletionData(gameModeID, playtime, hintsUsed, rotations, difficulty, completedInEndlessMode);
            _completionData.Add(compData);
        }

        public void Unlock()
        {
            _unlocked = true;
        }

        public void Merge(LevelState data)
        {
            // The id is always taken from the incoming data, even when it differs from this one's.
            _id = data.id;

            // Unlocking only goes one way: if either side is unlocked, the merged state is
            // unlocked.
            if (data.unlocked)
                _unlocked = data.unlocked;

            foreach (LevelCompletionData dataToMerge in data.CompletionData)
            {
                // Records are matched by UUID, so a record saved on both sides is merged and not
                // listed twice. A record found only in the incoming data has that same object
                // added to this list.
                LevelCompletionData uuidMatchData = GetCompletionDataWithUUID(dataToMerge.UUID);

                if (uuidMatchData != null)
                {
                    uuidMatchData.Merge(dataToMerge);
                }
                else
                {
                    _completionData.Add(dataToMerge);
                }
            }
        }

        public bool IsCompletedInGameModeWithID(int gameModeID)
        {
            // Mode 0 means any mode, so the level counts as completed once any record exists.
            if (gameModeID == 0 && _completionData.Count > 0)
                return true;

            for (int i = 0; i < _completionData.Count; i++)
            {
                if (_completionData[i].gameModeID == gameModeID)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetNumberOfStarsInGameModeWithID(int gameModeID)
        {
            // For mode 0 the highest star count over all records is returned, and it may come from
            // a different record than the best score.
            if (gameModeID == 0)
            {
                int maxStarsCompletionData = 0;
                for (int i = 0; i < _completionData.Count; i++)
                {
                    if (_completionData[i].stars > maxStarsCompletionData)
                        maxStarsCompletionData = _completionData[i].stars;
                }

                return maxStarsCompletionData;
            }
            else
            {
                // For a specific mode the stars come from that mode's highest-scoring record, not
                // from its highest star count.
                LevelCompletionData bestResultData = GetBestLevelCompletionData(gameModeID);

                if (bestResultData != null)
                {
                    return bestResultData.stars;
                }
            }

            return 0;
        }

        public int GetScoreInGameModeWithID(int gameModeID)
        {
            // Returns 0 when the mode has no record with a positive score.
            LevelCompletionData bestResultData = GetBestLevelCompletionData(gameModeID);

            if (bestResultData != null)
            {
                return bestResultData.score;
            }

            return 0;
        }

        public float GetPlaytimeInGameModeWithID(int gameModeID)
        {
            LevelCompletionData bestResultData = GetBestLevelCompletionData(gameModeID);

            if (bestResultData != null)
            {
                // The playtime belongs to the highest-scoring record, not the fastest one.
                return (float)bestResultData.completionTime;
            }

            return 0;
        }

		/****************************************************************
		 * Private
		 ****************************************************************/
        private LevelCompletionData GetBestLevelCompletionData(int gameModeID)
        {
            if (_completionData.Count < 1)
                return null;

            // Starting at 0 with a strict greater-than means records scoring 0 or less are never
            // chosen, and on a tie the earliest record wins. For example, scores 0, 50, 50 pick
            // index 1, while scores 0, 0 return null.
            int bestResultScore = 0;
            int bestResultIndex = -1;

            for (int i = 0; i < _completionData.Count; i++)
            {
                // A mode id of 0 matches every record.
                if (_completionData[i].gameModeID == gameModeID || gameModeID == 0)
                {
                    if (_completionData[i].score > bestResultScore)
                    {
                        bestResultScore = _completionData[i].score;
                        bestResultIndex = i;
                    }
                }
            }

            if (bestResultIndex >= 0)
                return _completionData[bestResultIndex];

            return null;
        }

        private LevelCompletionData GetCompletionDataWithUUID(string uuid)
        {
            for (int i = 0; i < _completionData.Count; i++)
            {
                // Returns the first record with an equal UUID, or null if none matches.
                if (_completionData[i].UUID.Equals(uuid))
                {
                    return _completionData[i];
                }
            }

            return null;
        }

		/****************************************************************
		 * Properties
		 ****************************************************************/
        public int id
        {
            get
            {
                return _id;
            }
        }

        public bool unlocked
        {
            get
            {
                return _unlocked;
            }
        }

        public string UUID
        {
            get
            {
                return _uuid;
            }
        }

        /// <summary>
        /// Returns the live list, so callers, including Merge on another instance, read it and can
        /// change it directly.
        /// </summary>
        public List<LevelCompletionData> CompletionData
        {
            get
            {
                return _completionData;
            }
        }
    }
}
