/*
 * Holds the fixed catalog of song videos as one array per category and answers lookups by
 * category, position and content ID. Each Video keeps its catalog position and builds its lyrics
 * and video paths from a key plus static root folders. Its thumbnail sprite and voice-over clip
 * are loaded on demand through VideoContentAssetManager and cached on the object. Favorites are
 * not stored in the catalog: they are rebuilt on every request from the active user's saved
 * category/index pairs, so every favorites lookup depends on SaveData.activeUser. Resources can be
 * loaded all at once or as a coroutine spread over frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BribeRex.Utility.V1;
using UnityEngine;

namespace BribeRex.Scene.V1
{
    public static class VideoContent
    {
        /// <summary>
        /// Values 0 to 3 also serve as indices into m_allVideos and VideoCategoryStrings, so the
        /// order of the members must match both arrays.
        /// </summary>
        public enum VideoCategory
        {
            AZLetterSongs,
            ClassicSongs,
            OriginalSongs,
            FavoriteSongs
        };

        /// <summary>
        /// One catalog entry. Paths are computed on each property read, and the two loaded assets
        /// stay null until LoadResources or LoadResourcesAsync runs.
        /// </summary>
        public class Video
        {
            /// <summary>
            /// Position of this entry in its category's catalog array; GetVideoFromCID reports it
            /// as the video's index.
            /// </summary>
            private int m_videoIndex;
            private VideoCategory m_category;
            private string m_title;
            private string m_thumbnail;
            /// <summary>
            /// Shared relative name for the lyrics, video and voice-over paths, e.g. "Classic/Ten
            /// in the Bed".
            /// </summary>
            private string m_key;
            private string m_cid;

            private Sprite m_thumbnailSprite;
            private AudioClip m_voiceOverAudioClip;

            /// <summary>
            /// Leaves cid, thumbnail and key null, index 0 and category AZLetterSongs, so
            /// LoadResources loads nothing for such an entry.
            /// </summary>
            public Video(string title)
            {
                m_title = title;
            }

            public Video(int index,string cid,VideoCategory category, string title, string thumbnail, string key)
            {

                m_cid = cid;
                m_videoIndex = index;    
                m_category = category;
                m_title = title;
                m_thumbnail = thumbnail;
                m_key = key;
            }

            public int index
            {
                get { return m_videoIndex; }
            }

            public string cid
            {
                get { return m_cid; }
            }

            public VideoCategory category
            {
                get { return m_category; }
            }

            public string title
            {
                get { return m_title; }
            }

            public Sprite thumbnail
            {
                get { return m_thumbnailSprite; }
            }

            public AudioClip voiceOver
            {
                get { return m_voiceOverAudioClip; }
            }

            public string lyricsPath
            {
                // With key "AtoZ/Letter A" this yields VideoJson/AtoZ/Letter A; Path.Combine
                // supplies the separator because the root has no trailing one.
                get { return Path.Combine(m_lyricsRoot, m_key); }
            }

            public string videoPath
            {
                // Path.ChangeExtension adds the dot and replaces anything after a dot in the last
                // segment, so "Classic/Old MacDonald" becomes Videos/Classic/Old MacDonald.mp4,
                // and a key with a dot in its final name would lose that part.
                get { return Path.ChangeExtension(Path.Combine(m_videoRoot, m_key), m_videoExtension); }
            }

            /// <summary>
            /// Each asset is requested only when it is not yet cached and its source name is set,
            /// so repeated calls cost little once both loads have succeeded; a load that returned
            /// null is retried on the next call.
            /// </summary>
            public void LoadResources()
            {
                if (m_thumbnailSprite == null && m_thumbnail != null)
                {
                    // The thumbnail root ends in a slash, so the combined path is e.g.
                    // Texture/Thumbnails/AtoZ/CAMV_v01_thumb_LettersAZ_A_01.
                    m_thumbnailSprite = VideoContentAssetManager.Instance.Load<Sprite>(Path.Combine(m_thumbnailRoot, m_thumbnail));
                }

                if (m_voiceOverAudioClip == null && m_key != null)
                {
                    // The voice-over reuses the video's key, under the Audio root.
                    m_voiceOverAudioClip = VideoContentAssetManager.Instance.Load<AudioClip>(Path.Combine(m_voiceOverRoot, m_key));
                }
            }

            /// <summary>
            /// Same checks and loads as LoadResources, but as a Unity coroutine that waits one
            /// frame before each load. An entry needing both assets spreads them over two frames,
            /// and one needing none finishes without yielding.
            /// </summary>
            public IEnumerator LoadResourcesAsync()
            {
                if (m_thumbnailSprite == null && m_thumbnail != null)
                {
                    yield return null;
                    m_thumbnailSprite = VideoContentAssetManager.Instance.Load<Sprite>(Path.Combine(m_thumbnailRoot, m_thumbnail));
                }

                if (m_voiceOverAudioClip == null && m_key != null)
                {
                    yield return null;
                    m_voiceOverAudioClip = VideoContentAssetManager.Instance.Load<AudioClip>(Path.Combine(m_voiceOverRoot, m_key));
                }
            }

            public void FreeResources()
            {
            }
        }

        /// <summary>
        /// Root folders joined to each entry's thumbnail name or key; they are read only when a
        /// path is built, never during construction of the catalog.
        /// </summary>
        private static readonly string m_thumbnailRoot = "Texture/Thumbnails/";
        private static readonly string m_voiceOverRoot = "Audio";
        private static readonly string m_videoRoot = "Videos";
        private static readonly string m_lyricsRoot = "VideoJson";
        private static readonly string m_videoExtension = "mp4";

        /// <summary>
        /// Display strings in VideoCategory order, indexed by the enum's integer value.
        /// </summary>
        public static string[] VideoCategoryStrings = new string[]
        {
            "az letter songs",
            "classic songs",
            "original songs",
            "favorite songs"
        };

        /// <summary>
        /// The outer index is (int)VideoCategory, and each entry's index argument equals its
        /// position in its inner array, which keeps GetCategoryVideo and GetVideoFromCID
        /// consistent; adding or reordering entries requires renumbering. The favorites slot stays
        /// empty because GetCategoryVideos builds favorites from save data instead.
        /// </summary>
        private static readonly Video[][] m_allVideos = new Video[][] 
        {
            // A-Z Songs
            new Video[]
            {
                new Video(0,"13332", VideoCategory.AZLetterSongs, "The Letter A Video", "AtoZ/CAMV_v01_thumb_LettersAZ_A_01", "AtoZ/Letter A"),
                new Video(1,"13333", VideoCategory.AZLetterSongs, "The Letter B Video", "AtoZ/CAMV_v01_thumb_LettersAZ_B_02", "AtoZ/Letter B"),	
                new Video(2,"13334", VideoCategory.AZLetterSongs, "The Letter C Video", "AtoZ/CAMV_v01_thumb_LettersAZ_C_03", "AtoZ/Letter C"),	
                new Video(3,"13335", VideoCategory.AZLetterSongs, "The Letter D Video", "AtoZ/CAMV_v01_thumb_LettersAZ_D_04", "AtoZ/Letter D"),	
                new Video(4,"13336", VideoCategory.AZLetterSongs, "The Letter E Video", "AtoZ/CAMV_v01_thumb_LettersAZ_E_05", "AtoZ/Letter E"),	
                new Video(5,"13337", VideoCategory.AZLetterSongs, "The Letter F Video", "AtoZ/CAMV_v01_thumb_LettersAZ_F_06", "AtoZ/Letter F"),
                new Video(6,"13338", VideoCategory.AZLetterSongs, "The Letter G Video", "AtoZ/CAMV_v01_thumb_LettersAZ_G_07", "AtoZ/Letter G"),	
                new Video(7,"13339", VideoCategory.AZLetterSongs, "The Letter H Video", "AtoZ/CAMV_v01_thumb_LettersAZ_H_08", "AtoZ/Letter H"),	
                new Video(8,"13340", VideoCategory.AZLetterSongs, "The Letter I Video", "AtoZ/CAMV_v01_thumb_LettersAZ_I_09", "AtoZ/Letter I"),	
                new Video(9,"13341", VideoCategory.AZLetterSongs, "The Letter J Video", "AtoZ/CAMV_v01_thumb_LettersAZ_J_10", "AtoZ/Letter J"),
                new Video(10,"13342",VideoCategory.AZLetterSongs,"The Letter K Video", "AtoZ/CAMV_v01_thumb_LettersAZ_K_11", "AtoZ/Letter K"),	
                new Video(11,"13343", VideoCategory.AZLetterSongs, "The Letter L Video", "AtoZ/CAMV_v01_thumb_LettersAZ_L_12", "AtoZ/Letter L"),	
                new Video(12,"13344", VideoCategory.AZLetterSongs, "The Letter M Video", "AtoZ/CAMV_v01_thumb_LettersAZ_M_13", "AtoZ/Letter M"),	
                new Video(13,"13345", VideoCategory.AZLetterSongs, "The Letter N Video", "AtoZ/CAMV_v01_thumb_LettersAZ_N_14", "AtoZ/Letter N"),
                new Video(14,"13346", VideoCategory.AZLetterSongs, "The Letter O Video", "AtoZ/CAMV_v01_thumb_LettersAZ_O_15", "AtoZ/Letter O"),	
                new Video(15,"13347", VideoCategory.AZLetterSongs, "The Letter P Video", "AtoZ/CAMV_v01_thumb_LettersAZ_P_16", "AtoZ/Letter P"),	
                new Video(16,"13348", VideoCategory.AZLetterSongs, "The Letter Q Video", "AtoZ/CAMV_v01_thumb_LettersAZ_Q_17", "AtoZ/Letter Q"),	
                new Video(17,"13349", VideoCategory.AZLetterSongs, "The Letter R Video", "AtoZ/CAMV_v01_thumb_LettersAZ_R_18", "AtoZ/Letter R"),	
                new Video(18,"13350", VideoCategory.AZLetterSongs, "The Letter S Video", "AtoZ/CAMV_v01_thumb_LettersAZ_S_19", "AtoZ/Letter S"),
                new Video(19,"13351", VideoCategory.AZLetterSongs, "The Letter T Video", "AtoZ/CAMV_v01_thumb_LettersAZ_T_20", "AtoZ/Letter T"),	
                new Video(20,"13352", VideoCategory.AZLetterSongs, "The Letter U Video", "AtoZ/CAMV_v01_thumb_LettersAZ_U_21", "AtoZ/Letter U"),	
                new Video(21,"13353", VideoCategory.AZLetterSongs, "The Letter V Video", "AtoZ/CAMV_v01_thumb_LettersAZ_V_22", "AtoZ/Letter V"),	
                new Video(22,"13354", VideoCategory.AZLetterSongs, "The Letter W Video", "AtoZ/CAMV_v01_thumb_LettersAZ_W_23", "AtoZ/Letter W"),
                new Video(23,"13355", VideoCategory.AZLetterSongs, "The Letter X Video", "AtoZ/CAMV_v01_thumb_LettersAZ_X_24", "AtoZ/Letter X"),
                new Video(24,"13356", VideoCategory.AZLetterSongs, "The Letter Y Video", "AtoZ/CAMV_v01_thumb_LettersAZ_Y_25", "AtoZ/Letter Y"),
                new Video(25,"13357", VideoCategory.AZLetterSongs, "The Letter Z Video", "AtoZ/CAMV_v01_thumb_LettersAZ_Z_26", "AtoZ/Letter Z"),
            },

            // Classic Songs
            new Video[]
            {
                new Video(0,"15927", VideoCategory.ClassicSongs, "Old MacDonald", "Classic/CAMV_v01_thumb_Classic_OldMacDonald_01", "Classic/Old MacDonald"),
                new Video(1,"15898", VideoCategory.ClassicSongs, "5 Little Monkeys", "Classic/CAMV_v01_thumb_Classic_5LittleMonkeys-_02", "Classic/5 Little Monkeys"),
                new Video(2,"15931", VideoCategory.ClassicSongs, "The Wheels on the Bus", "Classic/CAMV_v01_thumb_Classic_TheWheelsOnTheBus_03", "Classic/The Wheels on the Bus"), 
                new Video(3,"15930", VideoCategory.ClassicSongs, "The Itsy Bitsy Spider", "Classic/CAMV_v01_thumb_Classic_TheItsyBitsySpider_04", "Classic/The Itsy Bitsy Spider"),
                new Video(4,"15934", VideoCategory.ClassicSongs, "If You're Happy and You Know it", "Classic/CAMV_v01_thumb_Classic_IfYoureHappyAndYouKnowIt_05", "Classic/If Youre Happy and You Know It"), 
                new Video(5,"15933", VideoCategory.ClassicSongs, "The Ants Go Marching One by One", "Classic/CAMV_v01_thumb_Classic_TheAntsGoMarchingOneByOne_08", "Classic/The Ants Go Marching"),
                new Video(6,"15935", VideoCategory.ClassicSongs, "Twinkle, Twinkle Little Star", "Classic/CAMV_v01_thumb_Classic_TwinkleTwinkleLittleStar-_07", "Classic/Twinkle Twinkle Little Star"),
                new Video(7,"15929", VideoCategory.ClassicSongs, "Head, Shoulders, Knees, and Toes", "Classic/CAMV_v01_thumb_Classic_HeadShouldersKneesAndToes_06", "Classic/Head Shoulders Knees and Toes"),
                new Video(8,"15932", VideoCategory.ClassicSongs, "Ten in the Bed", "Classic/CAMV_v01_thumb_Classic_TenInTheBed_09", "Classic/Ten in the Bed"),
            },

            // Original Songs
            new Video[]
            {
                new Video(0,"20507", VideoCategory.OriginalSongs, "A World of Continents and Oceans", "Originals/CAMV_v01_thumb_Original_AWorldContinentsAndOceans_01", "Originals/Continents and Oceans"),
                new Video(1,"20506", VideoCategory.OriginalSongs, "Shawna's 3D Shapes", "Originals/CAMV_v01_thumb_Original_Shawna3DShapes_09", "Originals/Shawnas 3D Shapes"),
                new Video(2,"20499", VideoCategory.OriginalSongs, "Counting by 10s", "Originals/CAMV_v01_thumb_Original_CountingBy10s_06", "Originals/Count by 10s"),
                new Video(3,"16781", VideoCategory.OriginalSongs, "The Colors Song", "Originals/CAMV_v01_thumb_Original_TheColorSong_04", "Originals/The Colors Song"),	
                new Video(4,"16794", VideoCategory.OriginalSongs, "Sing the Alphabet", "Originals/CAMV_v01_thumb_Original_SingTheAlphabet_08", "Originals/Lets Sing the Alphabet"),	
                new Video(5,"20508", VideoCategory.OriginalSongs, "Cap To Cape", "Originals/CapToCape-Thumbnail", "Originals/Cap To Cape"),	
                new Video(6,"20505", VideoCategory.OriginalSongs, "Coins!", "Originals/CAMV_v01_thumb_Original_Coins_11", "Originals/Coins"),	
                new Video(7,"20517", VideoCategory.OriginalSongs, "Explore and Discover", "Originals/CAMV_v01_thumb_Original_ExploreAndDiscover_12", "Originals/Explore and Discover"),	
                new Video(8,"16791", VideoCategory.OriginalSongs, "The Backwards Alphabet Song", "Originals/CAMV_v01_thumb_Original_TheBackwardsAlphabet_05", "Originals/The Backwards Alphabet Song"),	
                new Video(9,"22188", VideoCategory.OriginalSongs, "If I Were a Dinosaur", "Originals/CAMV_v01_thumb_Original_IfIWereADinosaur_07", "Originals/If I Were a Dinosaur"),
                new Video(10,"22187", VideoCategory.OriginalSongs, "Watch Them Grow", "Originals/CAMV_v01_thumb_Original_WatchThemGrow_20", "Originals/Watch Them Grow"),
                new Video(11,"22397", VideoCategory.OriginalSongs, "Safety Check", "Originals/SafetyCheck-Thumbnail", "Originals/Safety Check"),	
                new Video(12,"20504", VideoCategory.OriginalSongs, "Bugs 'n' Things", "Originals/CAMV_v01_thumb_Original_BugsNThings_22", "Originals/Bugs n Things"),	
                new Video(13,"22398", VideoCategory.OriginalSongs, "Similar Words", "Originals/CAMV_v01_thumb_Original_SimilarWords_21", "Originals/Similar Words"),	
                new Video(14,"18989", VideoCategory.OriginalSongs, "A Week Is Seven Days", "Originals/CAMV_v01_thumb_Original_AWeekIs7Days_14", "Originals/A Week is Seven Days"),	
                new Video(15,"20518", VideoCategory.OriginalSongs, "What is the Weather Today?", "Originals/CAMV_v01_thumb_Original_WhatIsWeatherToday_03", "Originals/What is the Weather Today"),
                new Video(16,"20500", VideoCategory.OriginalSongs, "Counting by 5s", "Originals/CAMV_v01_thumb_Original_CountingBy5s_15", "Originals/Counting by 5s"),
                new Video(17,"20658", VideoCategory.OriginalSongs, "The Four Seasons", "Originals/CAMV_v01_thumb_Original_4Seasons_10", "Originals/The Four Seasons"),	
                new Video(18,"15899", VideoCategory.OriginalSongs, "Look at All the Colors I Can See", "Originals/CAMV_v01_thumb_Original_LookAtTheColorsICanSee_13", "Originals/Look at All the Colors I Can See"),	
                new Video(19,"18985", VideoCategory.OriginalSongs, "The Shapes Song", "Originals/CAMV_v01_thumb_Original_TheShapeSong-_02", "Originals/The Shapes Song"),	
                new Video(20,"16793", VideoCategory.OriginalSongs, "Count to 10", "Originals/CAMV_v01_thumb_Original_CountTo10_16", "Originals/Count to 10"),	
                new Video(21,"15993", VideoCategory.OriginalSongs, "My Body", "Originals/CAMV_v01_thumb_Original_MyBody_23", "Originals/My Body"), 
                new Video(22,"15994", VideoCategory.OriginalSongs, "What We Say", "Originals/CAMV_v01_thumb_Original_WhatWeSay_18", "Originals/What We Say"),
                new Video(23,"17833", VideoCategory.OriginalSongs, "Seven Days to Play", "Originals/CAMV_v01_thumb_Original_SevenDaystoPlay_19", "Originals/Seven Days to Play"),	
            },

            // Favorites
            new Video[]
            {
            }
        };

        /// <summary>
        /// Loads every catalog entry's assets in category order; the empty favorites array
        /// contributes nothing.
        /// </summary>
        public static void LoadAllResources()
        {
            foreach (var videoCategory in m_allVideos)
            {
                foreach (var video in videoCategory)
                {
                    video.LoadResources();
                }
            }
        }

        /// <summary>
        /// Must run as a coroutine. Yielding each entry's enumerator makes Unity run it to
        /// completion before moving on, so entries load one after another across many frames.
        /// </summary>
        public static IEnumerator LoadAllResourcesAsync()
        {
            foreach (var videoCategory in m_allVideos)
            {
                foreach (var video in videoCategory)
                {
                    yield return video.LoadResourcesAsync();
                }
            }
        }

        /// <summary>
        /// For non-favorite categories this returns the catalog's own inner array rather than a
        /// copy, so writing into the result changes the catalog for every caller.
        /// </summary>
        public static Video[] GetCategoryVideos(VideoCategory videoCategory)
        {
            if (videoCategory == VideoCategory.FavoriteSongs)
            {
                // A new list is built on each call, in the order of the saved favorites.
                List<Video> favoriteVideoList = new List<Video>();

                foreach(SaveData.FavoriteVideo favorite in SaveData.activeUser.favorites)
                {
                    try
                    {
                        // A saved category outside 0 to 3, an index past its category's end, or a
                        // FavoriteSongs category (whose catalog array is empty) throws here, and
                        // that favorite is silently left out. The result can therefore be shorter
                        // than the saved list.
                        int categoryIndex = (int) favorite.m_videoCategory;
                        favoriteVideoList.Add(m_allVideos[categoryIndex][favorite.m_videoIndex]);
                    }
                    catch(System.Exception)
                    {

                    }
                }

                return favoriteVideoList.ToArray();
            }else
            {
                // A value outside the enum's range throws IndexOutOfRangeException.
                return m_allVideos[(int)videoCategory];
            }
        }

        /// <summary>
        /// For favorites, the whole list is rebuilt just to take one entry, and index counts
        /// positions in that filtered list, not catalog positions. Either branch throws when index
        /// is out of range.
        /// </summary>
        public static Video GetCategoryVideo(VideoCategory videoCategory,int index)
        {
            if(videoCategory == VideoCategory.FavoriteSongs)
            {
                return GetCategoryVideos(videoCategory)[index];
            }else
            {
                return m_allVideos[(int)videoCategory][index];
            }
        }

        /// <summary>
        /// Returns the seven videos that follow videoIndex, wrapping around, or an empty array when
        /// the category has none.
        /// </summary>
        public static Video[] GetSuggestedVideos(VideoCategory videoCategory,int videoIndex)
        {
            Video[] videos = GetCategoryVideos(videoCategory);
            List<Video> suggestedVideos = new List<Video>(7);

            if (videos.Length > 0)
            {
                // The constructor sets Capacity to 7 and the loop adds exactly 7 entries, so the
                // list never grows.
                for (int i = 0; i < suggestedVideos.Capacity; ++i)
                {
                    // With 9 classic songs and videoIndex 5, the indices are 6,7,8,0,1,2,3. With
                    // only 2 favorites and videoIndex 0 they alternate 1,0,1,0,1,0,1, so short
                    // lists repeat entries and include the current video.
                    int index = (videoIndex + i + 1) % videos.Length;
                    suggestedVideos.Add(videos[index]);
                }
            }

            return suggestedVideos.ToArray();
        }

        /// <summary>
        /// Returns the first position whose cid equals videoCID by string value, or -1. For
        /// favorites the position is within the favorites list, which can differ from the catalog
        /// index.
        /// </summary>
        public static int GetVideoCategoryIndex(VideoCategory videoCategory,string videoCID)
        {
            Video[] videos = GetCategoryVideos(videoCategory);

            for(int i=0;i<videos.Length;++i)
            {
                if(videos[i].cid == videoCID)
        	    {
        	        return i;
                }
            }

            return -1;
        }

        public static string GetVideoCID(VideoCategory videoCategory,int videoIndex)
        {
        	// Throws when videoIndex is outside the category's list rather than returning null.
        	return GetCategoryVideo(videoCategory,videoIndex).cid;
        }

        /// <summary>
        /// Scans every category in order and returns the first match, reporting the video's own
        /// category and catalog index. A favorited video therefore resolves to its home category.
        /// </summary>
        public static bool GetVideoFromCID(string cid,out VideoCategory videoCategory,out int videoIndex)
        {
            for(int i=0;i<m_allVideos.Length;++i)
            {
                for(int j=0;j<m_allVideos[i].Length;++j)
                {
                    if(m_allVideos[i][j].cid == cid)
                    {
                        videoCategory = m_allVideos[i][j].category;
                        videoIndex = m_allVideos[i][j].index;
                        return true;
                    }
                }
            }

            // On a miss the outputs still name a real video, the first A-Z entry, so callers must
            // check the return value before using them.
            videoCategory = VideoCategory.AZLetterSongs;
            videoIndex = 0;
            return false;
        }
    }    
}
