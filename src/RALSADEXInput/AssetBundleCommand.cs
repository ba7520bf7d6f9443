using Amazon.Runtime;
using Amazon.Runtime.CredentialManagement;
using Amazon.S3;
using Amazon.S3.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RALSADEXInput
{
    /// <summary>
    /// Super class for Unity Asset Bundle loading.
    /// </summary>
    /// <typeparam name="T">The object that the asset bundle holds.</typeparam>
    public abstract class AssetBundleCommand<T> : Command where T : class
    {
        /// <summary>
        /// A structure containing the URL and the supplied name of the object.
        /// The name is the same as its database key in the asset bundle cache.
        /// </summary>
        public string name;
        /// <summary>
        /// The URL I that the scene or asset bundle is stored at.
        /// </summary>
        public string url;

        /// <summary>
        /// The cache contains all loaded asset bundles.
        /// </summary>
        public static Dictionary<string, CachedAssetBundle> cache = new Dictionary<string, CachedAssetBundle>();
        /// <summary>
        /// A structure holding a pair of asset bundle and the main asset object.
        /// </summary>
        public struct CachedAssetBundle
        {
            public AssetBundle bundle;
            public T obj;
            /// <summary>
            /// Pairs the loaded bundle with its main asset so that unloading can release both.
            /// </summary>
            public CachedAssetBundle(AssetBundle bundle, T obj)
            {
                this.bundle = bundle;
                this.obj = obj;
            }
        }

        /// <summary>
        /// Set by LoadBundle. Holds the loaded asset, not a scene instance.
        /// </summary>
        protected T obj;

        // Stores loaded asset bundles and objects in-memory to avoid unnecessary assets being downloaded from the net and instantiated across the whole game session.
        private static HashSet<string> assetBundleMetaData = new HashSet<string>();

        /// <summary>
        /// Minutes a pre-signed URL stays valid, counted from when it is generated.
        /// </summary>
        private const double URL_EXPIRATION = 10;

        /// <summary>
        /// URLs starting with a listed prefix are fetched from the matching bucket using
        /// credentials.
        /// </summary>
        private static List<PrivateBucket> privateBuckets = new List<PrivateBucket> { new PrivateBucket("ralsadex-private", "https://private-assets.example/") };

        /// <summary>
        /// Created lazily by Client and then reused.
        /// </summary>
        private static AmazonS3Client client;

        private struct PrivateBucket
        {
            public string bucketName;
            public string prefix;

            public PrivateBucket(string bucketName, string prefix) { this.bucketName = bucketName; this.prefix = prefix; }
            /// <summary>
            /// Case-sensitive prefix match.
            /// </summary>
            public bool Contains(string url) { return url.StartsWith(prefix); }
            private string GetKey(string url)
            {
                return url.Replace("https://private-assets.example/", "");
            }
            public GetObjectRequest GetRequest(string url)
            {
                return new GetObjectRequest { BucketName = this.bucketName, Key = GetKey(url) };
            }
            public string GetPreSignedURL(string url)
            {
                return client.GetPreSignedURL(new GetPreSignedUrlRequest
                {
                    BucketName = this.bucketName,
                    Key = GetKey(url),
                    Expires = DateTime.Now.AddMinutes(URL_EXPIRATION)
                });
            }
            public GetObjectMetadataRequest GetMetadataRequest(string url)
            {
                return new GetObjectMetadataRequest { BucketName = this.bucketName, Key = GetKey(url) };
            }
        }

        public sealed override void Do()
        {
            // Do returns immediately. Completion is signalled later through End, from inside the
            // coroutine.
            RALSADEX.SimulationManager.Instance.StartCoroutine(DownloadAssetBundle());
        }

        // Load asset bundle. 
        // Some Unity assets are downloaded via an asset bundle hosted on the S3 bucket, referenced using a URL. If these assets are used repeatedly, all the files are stored in an in-memory cache which are queried to avoid downloading the same file again.
        private IEnumerator DownloadAssetBundle()
        {
            // The metadata set marks a name as loaded or in flight. A second command for the same
            // name waits for the first instead of downloading again, and gives up if the first
            // removes the name on failure.
            var recordName = name;

            // Local cache of files containing already downloaded instance assets.
            if (assetBundleMetaData.Contains(recordName))
            {
                // Wait until the asset is ready for instantiating, or until its load has failed.
                while (!IsLoaded(name) && assetBundleMetaData.Contains(recordName))
                    yield return Utils.eof;
                // Instantiate the cached asset.
                End(IsLoaded(name) ? Instanitate() : null);
            }
            // Querey metadata for asset if this isn't cached yet.
            else
            {
                // Claim the name before any yield so that concurrent commands see it as in flight.
                assetBundleMetaData.Add(recordName);
                bool isPrivate;
                // Private buckets are checked before the http test, so a private URL never takes
                // the public path.
                PrivateBucket bucket = GetPrivateBucket(url, out isPrivate);
                if (isPrivate)
                {
                    if (Client == null)
                    {
                        // Every failure path removes the name, which stops waiting commands and
                        // lets a later command try again.
                        assetBundleMetaData.Remove(recordName);
                        End(null);
                        yield break;
                    }

                    bool isValid = false;
                    try
                    {
                        // Runs synchronously, and only success matters: it checks that the object
                        // exists and can be reached.
                        Client.GetObjectMetadataAsync(bucket.GetMetadataRequest(url)).GetAwaiter().GetResult();
                        isValid = true;
                    }
                    catch (AmazonS3Exception ex)
                    {
                        SendLogMessages.LogError("AmazonS3 exception " + ex.StatusCode + " " + ex.ErrorCode + " for: " + url, 
                            GetType());
                    }
                    // Thrown when a filename doesn't exist, e.g. if the scene name is misspelled.
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        SendLogMessages.LogError("SocketException " + ex.SocketErrorCode + " for: " + url, GetType());
                    }
                    catch (Exception ex)
                    {
                        SendLogMessages.LogError(ex.GetType().Name + " " + ex.Message + " for: " + url, GetType());
                    }
                    if (!isValid)
                    {
                        assetBundleMetaData.Remove(recordName);
                        End(null);
                        yield break;
                    }
                    // Pre-signed mode sends a time-limited URL through the normal web download
                    // path, including its retries.
                    if (GlobalBooleanCommand<UsePreSignedUrls>.Instance.value)
                    {
                        yield return DownloadFromPublicURL(bucket.GetPreSignedURL(url), recordName);
                    }
                    else
                    {
                        // Otherwise the whole object is read through the S3 client into memory
                        // before loading.
                        using (GetObjectResponse response = Client.GetObjectAsync(bucket.GetRequest(url)).GetAwaiter().GetResult())
                        {
                            if (response.HttpStatusCode != System.Net.HttpStatusCode.OK)
                            {
                                assetBundleMetaData.Remove(recordName);
                                End(null);
                                SendLogMessages.LogError(response.HttpStatusCode + ": " + url, GetType());
                                yield break;
                            }
                            using (System.IO.Stream responseStream = response.ResponseStream)
                            {
                                // Copies in 16 KiB chunks (16 * 1024 = 16384 bytes). Read
                                // returning 0 marks the end of the stream.
                                byte[] buffer = new byte[16 * 1024];

                                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                                {
                                    int read;
                                    while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        ms.Write(buffer, 0, read);
                                    }
                                    // LoadFromMemory needs the complete byte array, which is why
                                    // the stream is buffered first.
                                    yield return LoadAssetBundle(AssetBundle.LoadFromMemory(ms.ToArray()), recordName);
                                }
                            }
                        }
                    }
                }
                // Download an asset from a public URL.
                else if (url.StartsWith("http"))
                {
                    // Any other URL starting with "http", https included, is fetched without
                    // credentials.
                    yield return DownloadFromPublicURL(url, recordName);
                }
                // Load an asset from the local drive.
                else
                {
                    // file: URIs are converted to a local path. Anything else is used as a path
                    // unchanged.
                    var path = url.StartsWith("file:") ? new System.Uri(url).LocalPath : url;
                    yield return LoadAssetBundle(AssetBundle.LoadFromFile(path), recordName);
                }
            }
        }

        /// <summary>
        /// Donwload from a public URL. Triggers error events on failure.
        /// </summary>
        /// <param name="url">The URL of the asset bundle.</param>
        /// <param name="cacheKey">The key in the cache of this asset bundle.</param>
        private IEnumerator DownloadFromPublicURL(string url, string cacheKey)
        {
            using (UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(url))
            {
                // Timeout in seconds. The S3 client reads the same setting.
                request.timeout = SetDownloadTimeout.Instance.timeout;
                // Wait for the request to be completed.
                yield return request.SendWebRequest();
                if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError)
                {
                    bool retry = false;
                    if (request.result == UnityWebRequest.Result.ProtocolError)
                    {
                        // On 429 the wait always happens first. Whether to retry is decided
                        // afterwards by the retry setting.
                        if (request.responseCode == 429)
                        {
                            retry = true;
                            // Get the Retry-After value.
                            float retryAfter;
                            var headers = request.GetResponseHeaders();
                            if (headers.ContainsKey("Retry-After"))
                            {
                                // Retry-After is read as seconds. A value that won't parse, such
                                // as an HTTP date, falls back to 60.
                                if (!float.TryParse(headers["Retry-After"], out retryAfter))
                                {
                                    retryAfter = 60;
                                }
                            }
                            else
                            {
                                retryAfter = 60;
                            }

                            SendLogMessages.LogWarning("429 (too many requests) for: " + url + " Waiting for " + retryAfter +
                                " seconds before trying again.", GetType());
                            // Wait a while before trying again.
                            yield return new WaitForSeconds(retryAfter);
                        }
                        else
                        {
                            SendLogMessages.LogError(request.responseCode + " Error: " + url, GetType());
                        }
                    }
                    else if (request.result == UnityWebRequest.Result.ConnectionError)
                    {
                        // Connection errors, timeouts included, are retried without waiting.
                        retry = true;
                        SendLogMessages.LogWarning("Network error (the request might have timed out): " + url + 
                            " Status code: " + request.responseCode, GetType());
                    }

                    // Error was detected, so stop the coroutine and reset to default values.
                    assetBundleMetaData.Remove(cacheKey);
                    // The name was released just above, so the nested DownloadAssetBundle claims
                    // it again and downloads instead of waiting on its own entry. There is no
                    // attempt counter.
                    if (retry && SetDownloadTimeout.Instance.retry)
                    {
                        SendLogMessages.Log("Trying again...", GetType());

                        yield return DownloadAssetBundle();
                    }
                    else
                    {
                        // Final failure: End(null) lets the subclass log the failure and finish.
                        End(null);
                        yield break;
                    }
                }
                else
                {
                    // Wait while asset bundle is downloaded, cached, and instantiated
                    yield return LoadAssetBundle(DownloadHandlerAssetBundle.GetContent(request), cacheKey);
                }
            }
        }

        /// <summary>
        /// Load the asset bundle.
        /// </summary>
        /// <param name="bundle">The asset bundle.</param>
        /// <param name="cacheKey">The key in the cache of this asset bundle.</param>
        private IEnumerator LoadAssetBundle(AssetBundle bundle, string cacheKey)
        {
            // Instantiate the cached asset.
            if (IsLoaded(cacheKey))
            {
                // This key is already cached, so instantiate from the cache. The bundle passed in
                // is not used.
                End(Instanitate());
            }
            else
            {
                if (bundle == null)
                {
                    SendLogMessages.LogError("Asset bundle is null: " + url, GetType());
                    assetBundleMetaData.Remove(cacheKey);
                    End(null);
                    yield break;
                }
                yield return LoadBundle(bundle);
                // Cached only after LoadBundle has finished, so waiting commands never instantiate
                // a half-loaded entry.
                cache.Add(cacheKey, new CachedAssetBundle(bundle, obj));

                // End the coroutine.
                End(Instanitate());
            }
        }

        /// <summary>
        /// Unload(true) also destroys the assets loaded from each bundle. Both registries are
        /// cleared so that any name can load again.
        /// </summary>
        public static void UnloadAssetBundles()
        {
            foreach (string key in cache.Keys)
            {
                if (cache[key].bundle != null)
                    cache[key].bundle.Unload(true);
            }
            cache.Clear();
            assetBundleMetaData.Clear();
        }

        /// <summary>
        /// Precondition: the name must be in the cache, or the indexer throws. Clearing the
        /// metadata entry lets the name download again.
        /// </summary>
        public static void UnloadAssetBundle(string name)
        {
            cache[name].bundle.Unload(true);
            cache.Remove(name);
            assetBundleMetaData.Remove(name);
        }

        /// <summary>
        /// Check if an asset bundle is already in cache
        /// </summary>
        private bool IsLoaded(string recordName)
        {
            return cache.ContainsKey(recordName);
        }

        /// <summary>
        /// Check if an URL is inside a private asset bucket.
        /// </summary>
        /// <param name="url">The URL</param>
        /// <param name="isPrivate">True if the URL is inside a private asset bucket.</param>
        /// <returns>The private bucket holding the URL, or a default value if the URL isn't private</returns>
        static private PrivateBucket GetPrivateBucket(string url, out bool isPrivate)
        {
            // The first bucket whose prefix matches wins.
            foreach (var bucket in privateBuckets)
            {
                if (bucket.Contains(url))
                {
                    isPrivate = true;
                    return bucket;
                }
            }
            isPrivate = false;
            // The default bucket has null fields, so use it only when isPrivate is true.
            return new PrivateBucket();
        }

        /// <summary>
        /// Credentials come from the "ralsadex" profile in the shared AWS credentials file. On
        /// failure this logs and returns null without caching, so the next access tries again.
        /// </summary>
        private static AmazonS3Client Client
        {
            get
            {
                if (client == null)
                {
                    SharedCredentialsFile sharedFile = new SharedCredentialsFile();
                    // Load credentials.
                    CredentialProfile basicProfile;
                    if (sharedFile.TryGetProfile("ralsadex", out basicProfile))
                    {
                        AWSCredentials awsCredentials;
                        if (AWSCredentialsFactory.TryGetAWSCredentials(basicProfile, sharedFile, out awsCredentials))
                        {
                            Amazon.S3.AmazonS3Config s3Config = new Amazon.S3.AmazonS3Config();
                            // Read once, when the client is created.
                            s3Config.Timeout = System.TimeSpan.FromSeconds(SetDownloadTimeout.Instance.timeout);
                            client = new AmazonS3Client(awsCredentials, s3Config);
                        }
                        else
                        {
                            SendLogMessages.LogError("Failed to load AWS credentials!", typeof(AWSCredentials));
                            return null;
                        }
                    }
                    // Error: couldn't find the profile.
                    else
                    {
                        SendLogMessages.LogError("Couldn't find a [ralsadex] profile in the AWS credentials file.", typeof(CredentialProfile));
                        return null;
                    }
                }
                return client;
            }
        }

        /// <summary>
        /// Must set obj before finishing, because the caller caches obj right afterwards.
        /// </summary>
        protected abstract IEnumerator LoadBundle(AssetBundle bundle);

        /// <summary>
        /// Called for every successful add, whether the bundle was freshly loaded or already
        /// cached.
        /// </summary>
        protected abstract T Instanitate();

        /// <summary>
        /// Receives null on every handled failure.
        /// </summary>
        protected abstract void End(T obj);
    }
}
