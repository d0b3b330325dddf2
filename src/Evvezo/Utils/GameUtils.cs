/*
 * Static helpers for the game: they make strings safe as file names, create UI prefabs under a
 * parent, map the system language to a two-letter country code, read a song's best score from
 * player data, and build note lists from MIDI files on disk. LoadContentASong calls LoadContent
 * for each path. LoadContent reads the bytes with LoadFile and passes them to NoteGeneration at
 * hard difficulty. The second file's notes get a string offset and are merged into one list sorted
 * by appearance time.
 */
using UnityEngine.UI;
using System;
using Evvezo.Utils;
using System.IO;
using UnityEngine;
using Evvezo.BeatSpeed.DataDto;
using Evvezo.Data;
using System.Collections.Generic;
using ContentReader;


namespace Evvezo.Utils
{
    public static class GameUtils
    {
        /// <summary>
        /// Lookup table for ToCountryCode; its Unknown entry also serves as the fallback for
        /// languages that are not listed.
        /// </summary>
        static readonly Dictionary<SystemLanguage, string> COUNTRY_CODES = new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.Afrikaans, "ZA"},
            {SystemLanguage.Arabic, "SA"},
            {SystemLanguage.Basque, "US"},
            {SystemLanguage.Belarusian , "BY"},
            {SystemLanguage.Bulgarian , "BJ"},
            {SystemLanguage.Catalan, "ES"},
            {SystemLanguage.Chinese, "CN"},
            {SystemLanguage.Czech, "HK"},
            {SystemLanguage.Danish , "DK"},
            {SystemLanguage.Dutch, "BE"},
            {SystemLanguage.English, "US"},
            {SystemLanguage.Estonian, "EE"},
            {SystemLanguage.Faroese , "FU"},
            {SystemLanguage.Finnish, "FI"},
            {SystemLanguage.French , "FR"},
            {SystemLanguage.German, "DE"},
            {SystemLanguage.Greek, "JR"},
            {SystemLanguage.Hebrew, "IL"},
            {SystemLanguage.Hungarian, "HU"},
            {SystemLanguage.Icelandic, "IS"},
            {SystemLanguage.Indonesian, "ID"},
            {SystemLanguage.Italian , "IT"},

            {SystemLanguage.Japanese, "JP"},
            {SystemLanguage.Korean, "KR"},
            {SystemLanguage.Latvian, "LV"},
            {SystemLanguage.Lithuanian, "LT"},
            {SystemLanguage.Norwegian, "NO"},
            {SystemLanguage.Polish, "PL"},
            {SystemLanguage.Portuguese, "PT"},
            {SystemLanguage.Romanian , "RO"},
            {SystemLanguage.Russian, "RU"},
            {SystemLanguage.SerboCroatian , "SP"},
            {SystemLanguage.Slovak, "SK"},
            {SystemLanguage.Slovenian, "SI"},
            {SystemLanguage.Spanish, "ES"},
            {SystemLanguage.Swedish, "SE"},
            {SystemLanguage.Thai, "TH"},
            {SystemLanguage.Turkish, "TR"},
            {SystemLanguage.Ukrainian, "UA"},
            {SystemLanguage.Vietnamese, "VN"},
            {SystemLanguage.ChineseSimplified, "CN"},
            {SystemLanguage.ChineseTraditional, "CN"},
            {SystemLanguage.Unknown, "US"},
        };
        /// <summary>
        /// Extension-method form of GetValidFileName, so "My Song!".GetSavablePath() gives
        /// "MySong".
        /// </summary>
        public static string GetSavablePath(this string str)
        {
            return GetValidFileName(str);
        }

        public static string GetValidFileName(string fileName)
        {
            // After trimming, only ASCII letters, digits, underscore, dot and space survive, and
            // the next line drops the spaces; for example " a-b c.mp3 " becomes "ab c.mp3" and
            // then "abc.mp3".
            string validFileName = System.Text.RegularExpressions.Regex.Replace(fileName.Trim(), "[^A-Za-z0-9_. ]+", string.Empty);
            return validFileName.Replace(" ", string.Empty);
        }

        public static T CreateUIItem<T>(GameObject prefab, Transform parent) where T : MonoBehaviour
        {
            if (prefab != null)
            {
                var obj = GameObject.Instantiate(prefab);
                // SetParent keeps the world position by default, so only scale and rotation are
                // reset to identity; the local position is whatever keeps the instance where it
                // was spawned.
                obj.transform.SetParent(parent);
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;

                // Yields null when the prefab has no component of type T, although the new
                // instance still stays under the parent.
                return obj.GetComponent<T>();
            }

            return null;
        }

        /// <summary>
        /// Starts the background audio and returns the menu scene name for the caller to load; this
        /// method does not load the scene itself.
        /// </summary>
        public static string GotoMenuScene()
        {
            SingletonMono<AudioManager>.Instance.PlayBackgroundAudio();
            return "Main";
        }

        public static int GetBestScoreBySong(string id)
        {
            // Returns 0 before the player data service is initialised, and also returns 0 when no
            // saved record matches the song id.
            if (SingletonMono<PlayerDataService>.Instance.IsInit() == false)
            {
                return 0;
            }
            PlayerSongModel sModel = SingletonMono<PlayerDataService>.Instance.GetPlayerData().SongData.Find(o => o.id == id);

            if (sModel != null)
            {
                return sModel.score;
            }
            
            return 0;
        }
        public static string ToCountryCode(this SystemLanguage language)
        {
            string code;
            if (COUNTRY_CODES.TryGetValue(language, out code))
            {
                return code;
            }
            return COUNTRY_CODES[SystemLanguage.Unknown];
        }

        public static List<NoteData> LoadContentASong(string midi1Path, string midi2Path)
        {
            List<NoteData> firstContent = LoadContent(midi1Path);
            List<NoteData> secondContent = LoadContent(midi2Path);
            for (int i = 0; i < secondContent.Count; i++)
            {
                var note = secondContent[i];

                // Notes from the second file are shifted up by five string indices, so index 2
                // becomes 7, which keeps them apart from the first file's notes after merging.
                note.stringIndex = note.stringIndex + 5;
                firstContent.Add(note);
            }
            // Sorts by timeAppear in ascending order; List.Sort is not stable, so notes with equal
            // times can come out in any order.
            firstContent.Sort((p1, p2) =>
            {
                if (p1.timeAppear > p2.timeAppear)
                {
                    return 1;
                }
                else
                if (p1.timeAppear < p2.timeAppear)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });
            return firstContent;
        }

        public static List<NoteData> LoadContent(string filePath)
        {
            List<NoteData> res = new List<NoteData>();
            var rawFile = LoadFile(filePath);
            if (rawFile != null)
            {
                // res is replaced only if the success callback has run by the time this method
                // returns; otherwise, and on error (which is logged), the empty list is returned.
                NoteGeneration.LoadFileContent(rawFile, Difficulty.Hard, resSucess => { res = resSucess; }, resError => { Debug.LogError("Error:" + resError); });
            }
            return res;
        }

        public static byte[] LoadFile(string filePath)
        {
            // A null or empty path and a missing file both give null, which LoadContent treats as
            // a file with no notes.
            if (filePath == null || filePath.Length == 0)
            {
                return null;
            }
            if (File.Exists(filePath))
            {
                return File.ReadAllBytes(filePath);
            }
            return null;
        }
        public static string MakeStandardName(string name)
        {
            // Only percent signs are removed; every other character passes through unchanged.
            String firebaseName = name.Replace("%", string.Empty);
            return firebaseName;
        }
    }
}
