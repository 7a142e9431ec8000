// Stand-in of UnityEngine.Networking (UnityWebRequest): real HTTP through System.Net.Http, run on a task and
// finished through an AsyncOperation that a coroutine can wait on. Not the real engine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends the request for real through one shared HttpClient. SendWebRequest copies the headers,
    /// body and timeout into a message and runs it on a thread-pool task. That task writes the
    /// status, headers, text, result and error, then marks the returned operation done. Those
    /// members should therefore be read only once isDone is true, and Dispose cancels a request
    /// that is still under way.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly string url;
        readonly byte[] body;
        readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly CancellationTokenSource abort = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;
        bool disposed;

        public string method;
        /// <summary>Seconds before the request gives up with a ConnectionError; 0 waits for ever.</summary>
        public int timeout;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        // Written by the request's task before it marks the operation done; read once isDone is true.
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get { return operation != null && operation.isDone; } }

        UnityWebRequest(string url, string method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return new UnityWebRequest(uri, "PUT", Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        public void SetRequestHeader(string name, string value) { requestHeaders.Add(new KeyValuePair<string, string>(name, value)); }

        /// <summary>The header of the answer, or null (also before the answer is in, and for "").</summary>
        public string GetResponseHeader(string name)
        {
            if (!isDone || string.IsNullOrEmpty(name)) return null;
            return responseHeaders.TryGetValue(name, out string value) ? value : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be modified");
            operation = new UnityWebRequestAsyncOperation();
            HttpRequestMessage message = BuildMessage();
            int seconds = timeout;
            Task.Run(() => Run(message, seconds));
            return operation;
        }

        HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            string contentType = "application/octet-stream";
            foreach (var header in requestHeaders)
            {
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = header.Value;
                else message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (body != null)
            {
                message.Content = new ByteArrayContent(body);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            return message;
        }

        async Task Run(HttpRequestMessage message, int seconds)
        {
            using (var timer = CancellationTokenSource.CreateLinkedTokenSource(abort.Token))
            {
                if (seconds > 0) timer.CancelAfter(TimeSpan.FromSeconds(seconds));
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(message, timer.Token).ConfigureAwait(false))
                    {
                        responseCode = (long)response.StatusCode;
                        foreach (var header in response.Headers) responseHeaders[header.Key] = string.Join(", ", header.Value);
                        foreach (var header in response.Content.Headers) responseHeaders[header.Key] = string.Join(", ", header.Value);
                        downloadHandler.text = await response.Content.ReadAsStringAsync(timer.Token).ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            result = Result.Success;
                        }
                        else
                        {
                            result = Result.ProtocolError;
                            error = "HTTP/" + response.Version.ToString(2) + " " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    Fail(abort.IsCancellationRequested ? "Request aborted" : "Request timeout");
                }
                catch (HttpRequestException e)
                {
                    if (e.HttpRequestError == HttpRequestError.NameResolutionError) Fail("Cannot resolve destination host");
                    else if (e.HttpRequestError == HttpRequestError.ConnectionError) Fail("Cannot connect to destination host");
                    else Fail("Failed to receive data");
                }
                catch (Exception e)
                {
                    Fail(e.Message);
                }
                finally
                {
                    message.Dispose();
                    operation.Finish();
                }
            }
        }

        void Fail(string message)
        {
            result = Result.ConnectionError;
            error = message;
            responseCode = 0;
            downloadHandler.text = "";
        }

        /// <summary>Aborts a request still under way (it finishes as a ConnectionError, "Request aborted").</summary>
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (operation != null && !operation.isDone) abort.Cancel();
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        int finished;

        // Set by the request's task, polled by the player loop on the main thread. (The base's `completed` event
        // is raised on that task's thread; no script subscribes to it.)
        public override bool isDone { get { return Volatile.Read(ref finished) == 1; } }

        internal void Finish()
        {
            Volatile.Write(ref finished, 1);
            Complete();
        }
    }
}
