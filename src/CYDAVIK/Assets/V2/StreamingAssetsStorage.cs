/*
 * Provides a MonoBehaviour that publishes itself through a static instance in Awake and offers
 * callback-style requests for text, bytes, images and audio, either for one path or for a list of
 * paths. Every request can carry an optional sender and a recommended StreamingAssetsSource.
 * GetText packs its path, source and sender into a StreamingAssetRequest and passes it, with the
 * callback, to the WaitForGetText coroutine running on this component. The method returns before
 * that coroutine resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Assets.V2
{
    /// <summary>
    /// A StreamingAssetsStorage is a MonoBehaviour singleton class that is used to load files
    /// from the Streaming Assets folder.
    /// </summary>
    public class StreamingAssetsStorage : MonoBehaviour 
    {
        /// <summary>
        /// Each single-item callback gets a success flag, the result and an AssetBundleRequest;
        /// each list variant gets a list of results and a list of requests.
        /// </summary>
        public delegate void GetTextCallback            ( bool isSuccess, string    result, AssetBundleRequest request );
        public delegate void GetTextListCallback        ( bool isSuccess, List<string>   result, List<AssetBundleRequest> requestList);
        public delegate void GetBytesCallback           ( bool isSuccess, byte[]    result, AssetBundleRequest request );
        public delegate void GetBytesListCallback       ( bool isSuccess, List<byte[]>    result, List<AssetBundleRequest> requestList );
        public delegate void GetTexture2DCallback       ( bool isSuccess, Texture2D image,  AssetBundleRequest request );
        public delegate void GetTexture2DListCallback ( bool isSuccess, List<Texture2D> image, List<AssetBundleRequest> requestList );
        public delegate void GetAudioClipCallback       ( bool isSuccess, Texture2D image,  AssetBundleRequest request );
        public delegate void GetAudioClipListCallback   ( bool isSuccess, List<Texture2D> image, List<AssetBundleRequest> requestList );     

		/// <summary>
		/// Only Awake assigns this, so it is null until some instance has woken, and with several
		/// components the last one to wake replaces the earlier ones.
		/// </summary>
		public static StreamingAssetsStorage instance { get; private set; }

		private void Awake()
		{
			instance = this;
		}

		public void GetBytes( string filePath, GetBytesCallback callback, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
		}

		/// <summary>
		/// StartCoroutine needs this component's GameObject to be active, so calling this on an
		/// inactive object does not start the work.
		/// </summary>
		public void GetText( string filePath, GetTextCallback callback, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
			StreamingAssetRequest request = new StreamingAssetRequest( filePath, recomendedSource, sender );

			// The coroutine belongs to this MonoBehaviour, so deactivating or destroying its
			// GameObject stops it partway.
			base.StartCoroutine( WaitForGetText( request, callback ) );
		}

		public void GetImage( string filePath, GetTexture2DCallback callback, TextureFormat format = TextureFormat.ARGB32, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
		}

		public void GetAudio( string filePath, GetAudioClipCallback callback, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
		}

		public void GetBytesList( List<string> filePath, GetBytesListCallback callback, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
		}

		public void GetTextList( List<string> filePath, GetTextListCallback callback, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
		}

		public void GetImageList( List<string> filePath, GetTexture2DListCallback callback, TextureFormat format = TextureFormat.ARGB32, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
		}

		public void GetAudioList( List<string> filePath, GetAudioClipListCallback callback, object sender = null, StreamingAssetsSource recomendedSource = StreamingAssetsSource.REGULAR )
		{
		}

        public IEnumerator WaitForGetBytes( StreamingAssetRequest request, GetBytesCallback callback )
        {
            yield return null;
        }

        /// <summary>
        /// Yields once, so execution resumes on the frame after GetText started it.
        /// </summary>
        public IEnumerator WaitForGetText( StreamingAssetRequest request, GetTextCallback callback ) 
        {
			yield return null;
        }

        public IEnumerator WaitForGetImage( StreamingAssetRequest request, GetTexture2DCallback callback ) 
        {
            yield return null;
        }

        public IEnumerator WaitForGetAudio( StreamingAssetRequest request, GetAudioClipCallback callback )
        {
			yield return null;
        }
    }
}
