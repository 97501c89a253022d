/*
 * Sends JSON requests to a REST service and turns the replies into result objects, using a base
 * address and an auth token set at construction. Most calls go through CreateRequest, which builds
 * an HttpWebRequest with Authorization, Language and Version headers. Calls that send data then
 * write a camelCase JSON body through PrepareBodyObject. Each of these ends in GetResponse, which
 * blocks for the reply, deserializes it and maps failures to result statuses. LoginPostRequest and
 * the public PutRequest use HttpClient instead and send no Authorization header. The token is
 * shared state: a reply carrying a non-empty token replaces it under a reader-writer lock, so
 * later requests send the new value.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Plugin.SimpleLogger;
using Pelberia.Mobile.Interfaces;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Pelberia.Mobile
{
    public class RestClient
    {
        private const string Accept = "Accept-application/json";
        private const string AUTHORIZATION_HEADER = "Authorization";
        private const string Content = "application/json";
        private const string DELETE = "DELETE";
        private const string GET = "GET";
        private const string LANGUAGE_HEADER = "Language";
        private const string POST = "POST";
        private const string PUT = "PUT";
        private const string VERSION_HEADER = "Version";
        /// <summary>
        /// Base address with trailing slashes removed; each relative path is appended to it by
        /// FormatUrl or by the HttpClient methods.
        /// </summary>
        private readonly string baseAddress;
        /// <summary>
        /// Guards token, because a reply handled on any thread may replace it while other requests
        /// are reading it.
        /// </summary>
        private readonly System.Threading.ReaderWriterLockSlim tokenLock = new System.Threading.ReaderWriterLockSlim();
        /// <summary>
        /// Composite format for the Authorization header value, chosen once in the constructor from
        /// the token type.
        /// </summary>
        private readonly string TokenFormat;
        private string token;
        public RestClient(string baseAddress, string token, Enums.TokenType tokenType = Enums.TokenType.Bearer)
        {
            // Trailing slashes are stripped because the path helpers add a leading slash, so no
            // double slash appears: a base ending in "api/" becomes "api", and "items" then yields
            // "api/items".
            baseAddress = baseAddress.TrimEnd('/');
            this.baseAddress = baseAddress;
            Token = token;
            // For token abc, Bearer gives "Bearer abc" and Key gives "key=abc". Any other enum
            // value throws, so construction fails instead of producing an unformatted header.
            switch (tokenType)
            {
                case Enums.TokenType.Bearer:
                    TokenFormat = "Bearer {0}";
                    break;
                case Enums.TokenType.Key:
                    TokenFormat = "key={0}";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("tokenType", string.Format("Not expected direction value: {0}", tokenType));
            }
        }

        /// <summary>
        /// Read and written under tokenLock. CreateRequest reads it for every request, and
        /// GetResponse sets it whenever a reply carries a non-empty token.
        /// </summary>
        internal string Token
        {
            get
            {
                tokenLock.EnterReadLock();
                try
                {
                    return token;
                }
                finally
                {
                    tokenLock.ExitReadLock();
                }
            }
            set
            {
                tokenLock.EnterWriteLock();
                try
                {
                    token = value;
                }
                finally
                {
                    tokenLock.ExitWriteLock();
                }
            }
        }

        internal UserWithSettings User { get; set; }

        /// <summary>
        /// A new settings object is built on each get and is used only for bodies written by
        /// PrepareBodyObject: names are camelCase, and members with default or null values are left
        /// out of the JSON.
        /// </summary>
        protected static JsonSerializerSettings JsonSerializerSettings
        {
            get
            {
                var serializer = new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    DefaultValueHandling = DefaultValueHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore
                };
                return serializer;
            }
        }
        /// <summary>
        /// Deletes by appending the id as the last path segment, so apiUrl "items/" with id 5
        /// targets the base address plus "/items/5". Returns null when no base address is set, and
        /// an error result holding the exception message if anything throws.
        /// </summary>
        public ResultData<bool> DeleteRequest(string apiUrl, object deleteId)
        {
            apiUrl = FormatApiUrl(apiUrl);

            if (string.IsNullOrEmpty(baseAddress)) return null;
            try
            {
                return GetResponse<ResultData<bool>>(CreateRequest($"{apiUrl}/{deleteId}", DELETE));
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("DeleteRequest", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Sends a GET through CreateRequest and GetResponse. If an exception escapes, it is logged
        /// and default for K is returned, so callers must check for that.
        /// </summary>
        public K GetRequest<K>(string apiUrl) where K : BaseResult, new()
        {
            try
            {
                return this.GetResponse<K>(this.CreateRequest(apiUrl, GET));
            }
            catch (System.Exception ex)
            {
                CrossSimpleLogger.Current.Error("GetRequest", ex);
                return default(K);
            }
        }

        /// <summary>
        /// Posts with HttpClient, adding only the Language and Version headers, and blocks on
        /// .Result. The reply body is deserialized whatever its status code. The URL is the base
        /// address plus the normalized path, so "login" becomes the base plus "/login".
        /// </summary>
        public ResultData<K> LoginPostRequest<T, K>(string apiUrl, T postObject) where T : class where K : class
        {
            apiUrl = baseAddress + FormatApiUrl(apiUrl);

            if (string.IsNullOrEmpty(baseAddress)) return null;
            try
            {
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add(LANGUAGE_HEADER, Resources.Culture.Name);
                httpClient.DefaultRequestHeaders.Add(VERSION_HEADER, GetVersionHeader());
                // Serialized with Newtonsoft defaults, unlike PrepareBodyObject, so property names
                // keep their declared casing and null members are written.
                var postString = new StringContent(JsonConvert.SerializeObject(postObject), Encoding.UTF8, Content);
                var result = httpClient.PostAsync(apiUrl, postString).Result;
                return JsonConvert.DeserializeObject<ResultData<K>>(result.Content.ReadAsStringAsync().Result);
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("LoginPostRequest", ex);
                // An inner exception, such as the one wrapped by a blocking .Result, is appended
                // on a new line so the returned message shows both.
                string innerException = string.Empty;
                if (ex.InnerException != null)
                {
                    innerException = Environment.NewLine + ex.InnerException.Message;
                }
                return new ResultData<K>(ex.Message + innerException);
            }
        }

        /// <summary>
        /// Writes postObject as the JSON body before asking for the reply; a null object sends no
        /// body. Returns default for K if an exception escapes GetResponse's own handling.
        /// </summary>
        public K PostRequest<T, K>(string apiUrl, T postObject) where T : class where K : BaseResult, new()
        {
            try
            {
                var httpWebRequest = CreateRequest(apiUrl, POST);
                // The writer is closed before GetResponse because the request body must be
                // complete before the reply is requested.
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStreamAsync().Result)) PrepareBodyObject(postObject, streamWriter);
                return GetResponse<K>(httpWebRequest);
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("PostRequest", ex);
                return default(K);
            }
        }

        /// <summary>
        /// Uses the same headers and serialization as LoginPostRequest, with no Authorization
        /// header. It awaits the PUT but reads the body by blocking on .Result.
        /// </summary>
        public async Task<ResultData<int>> PutRequest<T>(string apiUrl, T putObject) where T : class
        {
            apiUrl = baseAddress + FormatApiUrl(apiUrl);

            if (string.IsNullOrEmpty(baseAddress)) return null;
            try
            {
                var httpClient = new HttpClient();

                httpClient.DefaultRequestHeaders.Add(LANGUAGE_HEADER, Resources.Culture.Name);
                httpClient.DefaultRequestHeaders.Add(VERSION_HEADER, GetVersionHeader());
                var putString = new StringContent(JsonConvert.SerializeObject(putObject), Encoding.UTF8, Content);
                var result = await httpClient.PutAsync(apiUrl, putString);
                return JsonConvert.DeserializeObject<ResultData<int>>(result.Content.ReadAsStringAsync().Result);
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("PutRequest", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Protected counterpart of DeleteRequest that returns the caller's result type and leaves
        /// path normalization to FormatUrl.
        /// </summary>
        protected U DeleteRequest<U>(string apiUrl, object id) where U : BaseResult, new()
        {
            try
            {
                return GetResponse<U>(CreateRequest($"{apiUrl}/{id}", DELETE));
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("PutRequest", ex);
                return default(U);
            }
        }

        /// <summary>
        /// Has no catch of its own and relies on CreateRequest and GetResponse, which log their own
        /// failures and convert them to results.
        /// </summary>
        protected ResultData<T> GetDataRequest<T>(string apiUrl)
        {
            Console.WriteLine(apiUrl);
            return GetResponse<ResultData<T>>(CreateRequest(apiUrl, GET));
        }

        /// <summary>
        /// Posts postObject as a JSON body and reads a single-item result. Returns null only if
        /// creating the request throws.
        /// </summary>
        protected ResultData<K> GetFromBodyDataRequest<T, K>(string apiUrl, T postObject) where T : class
        {
            
            HttpWebRequest httpWebRequest;
            try
            {
                httpWebRequest = CreateRequest(apiUrl, POST);
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("GetFromBodyDataRequest", ex);
                return null;
            }
            
            // The body is written and the writer closed before GetResponse, so the request stream
            // is complete when the reply is requested.
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStreamAsync().Result))
            {
                PrepareBodyObject(postObject, streamWriter);
            }
            return GetResponse<ResultData<K>>(httpWebRequest);
        }

        /// <summary>
        /// GET that deserializes into MultipleResultData instead of ResultData.
        /// </summary>
        protected MultipleResultData<T> GetMultipleDataRequest<T>(string apiUrl)
        {
            return GetResponse<MultipleResultData<T>>(CreateRequest(apiUrl, GET));
        }

        /// <summary>
        /// Variant of GetMultipleDataRequest that posts a body, built the same way as
        /// GetFromBodyDataRequest.
        /// </summary>
        protected MultipleResultData<K> GetMultipleFromBodyDataRequest<T, K>(string apiUrl, T postObject) where T : class
        {
            HttpWebRequest httpWebRequest;
            try
            {
                httpWebRequest = CreateRequest(apiUrl, POST);
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("GetMultipleFromBodyDataRequest", ex);
                return null;
            }

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStreamAsync().Result))
            {
                PrepareBodyObject(postObject, streamWriter);
            }
            return GetResponse<MultipleResultData<K>>(httpWebRequest);
        }

        /// <summary>
        /// Synchronous PUT through CreateRequest that writes putObject as the body the same way
        /// PostRequest does.
        /// </summary>
        protected U PutRequest<T, U>(string apiUrl, T putObject) where T : class where U : BaseResult, new()
        {
            try
            {
                var httpWebRequest = CreateRequest(apiUrl, PUT);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStreamAsync().Result)) PrepareBodyObject(putObject, streamWriter);
                return GetResponse<U>(httpWebRequest);
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("PutRequest", ex);
                return default(U);
            }
        }

        /// <summary>
        /// Gives one leading slash and no trailing slash: "items/" and "/items/" both become
        /// "/items", and an empty string becomes "/". The leading-slash test looks at the untrimmed
        /// input.
        /// </summary>
        private static string FormatApiUrl(string apiUrl)
        {
            var trimmedApiUrl = apiUrl.TrimEnd('/');
            return !apiUrl.StartsWith("/", StringComparison.CurrentCulture) ? "/" + trimmedApiUrl : trimmedApiUrl;
        }

        /// <summary>
        /// Serializes with the camelCase settings and writes to the request stream. A null object
        /// writes nothing, and a serialization or write failure is logged without being rethrown,
        /// so the caller still sends the request.
        /// </summary>
        private static void PrepareBodyObject<T>(T bodyObject, StreamWriter streamWriter) where T : class
        {
            if (bodyObject == null) return;
            try
            {
                var data = JsonConvert.SerializeObject(bodyObject, JsonSerializerSettings);
                streamWriter.Write(data);
                streamWriter.Flush();
                streamWriter.Dispose();
            }
            catch (Exception ex)
            {
                CrossSimpleLogger.Current.Error("PrepareBodyObject", ex);
            }
        }

        /// <summary>
        /// Reads the whole stream as text; disposing the reader also closes the stream. On failure
        /// it returns null, which then fails deserialization in GetResponse and becomes an Error
        /// result.
        /// </summary>
        private static string ReadResponse(Stream stream)
        {
            try
            {
                string responseString;
                using (var streamReader = new StreamReader(stream)) responseString = streamReader.ReadToEnd();
                return responseString;
            }
            catch(Exception ex)
            {
                CrossSimpleLogger.Current.Error("ReadResponse", ex);
                return null;
            }

        }

        /// <summary>
        /// Builds a request for the full URL with a JSON content type, the formatted Authorization
        /// header, the Language and Version headers, and gzip/deflate decompression. An empty token
        /// is only logged, so the header is still sent, for example "Bearer " with nothing after
        /// it. Returns null if anything throws, including GetVersionHeader.
        /// </summary>
        private HttpWebRequest CreateRequest(string apiUrl, string verb)
        {
            try
            {
                apiUrl = FormatUrl(apiUrl);

                if (string.IsNullOrEmpty(Token)) CrossSimpleLogger.Current.Debug("The bearer token is empty");
                var request = (HttpWebRequest)WebRequest.Create(apiUrl);
                request.ContentType = Content;
                request.Accept = Accept;
                request.Method = verb;
                request.Headers[AUTHORIZATION_HEADER] = string.Format(TokenFormat, Token);
                request.Headers[LANGUAGE_HEADER] = Resources.Culture.Name;
                request.Headers[VERSION_HEADER] = GetVersionHeader();
                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
                return request;
            }
            catch(Exception ex)
            {
                CrossSimpleLogger.Current.Error("CreateRequest", ex);
                return null;
            }
        }

        private string FormatUrl(string url)
        {
            // A null or empty path targets the base address itself.
            if (string.IsNullOrEmpty(url)) return baseAddress;
            var trimmedUrl = url.TrimEnd('/');
            if (!trimmedUrl.StartsWith("/", StringComparison.CurrentCulture))
            {
                trimmedUrl = "/" + trimmedUrl;
            }
            return baseAddress + trimmedUrl;
        }

        /// <summary>
        /// Blocks on the reply, reads and deserializes it, and maps each failure to a result object
        /// instead of throwing.
        /// </summary>
        private T GetResponse<T>(HttpWebRequest request) where T : BaseResult, new()
        {
            try
            {
                using (var httpResponse = (HttpWebResponse)request.GetResponseAsync().Result)
                {
                    var responseStream = httpResponse.GetResponseStream();
                    // With no body stream, the HTTP status description becomes the error message.
                    if (responseStream == null)
                        return new T
                        {
                            Result = Result.Error,
                            ErrorMessage = httpResponse.StatusDescription,
                        };

                    var response = ReadResponse(responseStream);
                    T responseData;
                    try
                    {
                        responseData = JsonConvert.DeserializeObject<T>(response);
                    }
                    catch (Exception ex)
                    {
                        CrossSimpleLogger.Current.Error($"GetResponse_1: {request}", ex);
                        return new T
                        {
                            Result = Result.Error,
                            ErrorMessage = ex.Message,
                        };
                    }

                    // Token refresh: any non-empty token in a reply replaces the client's token,
                    // so later requests built by CreateRequest send it.
                    if (!string.IsNullOrEmpty(responseData.Token)) Token = responseData.Token;

                    return responseData;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.InnerException?.Message);
                CrossSimpleLogger.Current.Error($"GetResponse_2: {request}", ex);
                // Blocking on .Result wraps the HTTP failure in an AggregateException, so the
                // status code is matched in the inner exception's message text; 401 maps to
                // Unauthorized.
                if (ex.InnerException != null && ex.InnerException.Message.Contains("401"))
                {
                    return new T
                    {
                        Result = Result.Unauthorized,
                        ErrorMessage = ex.InnerException.Message,
                    };
                }

                if (ex.InnerException != null && ex.InnerException.Message.Contains("404"))
                {
                    // A 404 also sends a notification email with the message, the inner message
                    // and the requested URL before returning UrlNotFound.
                    var subject = "Mobile - RestClient - Get Response - 404";
                    var body = "Message: " + ex.Message + "</br>InnerMessage:" + ex.InnerException?.Message + "</br>" + request.Address.AbsoluteUri;

                    EmailHelper.SendEmail(subject, body);
                    return new T
                    {
                        Result = Result.UrlNotFound,
                        ErrorMessage = ex.InnerException.Message,
                    };
                }
                // Any other failure returns Error. ErrorMessage is null when there is no inner
                // exception.
                return new T
                {
                    Result = Result.Error,
                    ErrorMessage = ex.InnerException?.Message,
                };

            }
        }
        /// <summary>
        /// Builds the JSON value of the Version header from the app version provider and
        /// Xamarin.Essentials device info. It needs an IAppVersionProvider registered with
        /// DependencyService.
        /// </summary>
        private string GetVersionHeader()
        {
            var header = new VersionHeaderModel();

            var provider = DependencyService.Get<IAppVersionProvider>();

            header.Version = provider.AppVersion;
            header.Device = (DeviceEnum)provider.Device;
            header.DeviceId = provider.DeviceId;
            header.DeviceVersion = DeviceInfo.VersionString;
            // The typographic apostrophe is removed from the device name and model before they go
            // into the header.
            header.DeviceName = DeviceInfo.Name.Replace("’", "");
            header.Model = DeviceInfo.Model.Replace("’", "");
                
            // The lowercased idiom name picks a number, so Phone becomes "phone" and then 3. Names
            // not listed fall to 0, the same as unknown.
            switch (DeviceInfo.Idiom.ToString().ToLower())
            {
                case "unknown":
                    header.Idiom = 0;
                    break;
                case "desktop":
                    header.Idiom = 2;
                    break;
                case "phone":
                    header.Idiom = 3;
                    break;
                case "tablet":
                    header.Idiom = 4;
                    break;
                case "tv":
                    header.Idiom = 5;
                    break;
                case "watch":
                    header.Idiom = 6;
                    break;
                default:
                    header.Idiom = 0;
                    break;
            }
            return JsonConvert.SerializeObject(header);
        }
    }
}
