/*
 * Reads text from a picture with the Azure Computer Vision Read API. CreateClient builds a client
 * from the static Endpoint and Key, or returns null when Endpoint is null or empty, so those
 * settings must be assigned before any call. AnaylyzePicture uploads the bytes and waits a second
 * before each status check until the operation leaves NotStarted and Running. It returns the
 * per-page results on success; any other final status, or an exception, gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Azure.CognitiveServices.Vision.ComputerVision;
using Microsoft.Azure.CognitiveServices.Vision.ComputerVision.Models;

namespace Pelberia.Mobile
{
    public class VisionServiceHelper
    {
        // Computer Vision endpoint and key: a setting; no call is made without it
        public static string Endpoint { get; set; }
        public static string Key { get; set; }

        public static ComputerVisionClient CreateClient()
        {
            if (string.IsNullOrEmpty(Endpoint))
            {
                return null;
            }

            return new ComputerVisionClient(new ApiKeyServiceClientCredentials(Key)) { Endpoint = Endpoint };
        }

        // Read API: one ReadResult per page, null on failure
        public async Task<List<ReadResult>> AnaylyzePicture(byte[] picture)
        {
            var client = CreateClient();
            if (client == null)
            {
                return null;
            }

            try
            {
                var headers = await client.ReadInStreamAsync(new MemoryStream(picture));
                // The operation id is the last 36 characters of the Operation-Location URL, which
                // is the length of a GUID written with dashes.
                var operationId = Guid.Parse(headers.OperationLocation.Substring(headers.OperationLocation.Length - 36));
                ReadOperationResult result;
                do
                {
                    await Task.Delay(1000);
                    result = await client.GetReadResultAsync(operationId);
                }
                while (result.Status == OperationStatusCodes.NotStarted || result.Status == OperationStatusCodes.Running);

                return result.Status == OperationStatusCodes.Succeeded ? result.AnalyzeResult.ReadResults.ToList() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
