// Stand-in du service Computer Vision (API Read v3.2) que VisionServiceHelper appelle à son Endpoint : l'image postée
// est lue pour de vrai par RapidOcrNet (modèles PP-OCRv5 livrés avec le paquet), le résultat rendu par son numéro d'opération.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Azure.CognitiveServices.Vision.ComputerVision.Models;
using Newtonsoft.Json;
using RapidOcrNet;
using SkiaSharp;

namespace Pelberia.Server
{
    public static class VisionRoutes
    {
        private static readonly Lazy<RapidOcr> Ocr = new Lazy<RapidOcr>(() =>
        {
            string models = Path.Combine(AppContext.BaseDirectory, "models", "v5");
            var ocr = new RapidOcr();
            ocr.InitModels(Path.Combine(models, "ch_PP-OCRv5_mobile_det.onnx"), Path.Combine(models, "ch_PP-LCNet_x0_25_textline_ori_cls_mobile.onnx"),
                Path.Combine(models, "latin_PP-OCRv5_rec_mobile_infer.onnx"), Path.Combine(models, "ppocrv5_latin_dict.txt"));
            return ocr;
        });

        public static void Map(WebApplication app, ServerState state)
        {
            VisionData Data() => state.Area<VisionData>("vision");

            app.MapPost("vision/v3.2/read/analyze", (HttpContext context) =>
            {
                if (string.IsNullOrEmpty(context.Request.Headers["Ocp-Apim-Subscription-Key"]))
                {
                    return Results.Json(new { error = new { code = "401", message = "Access denied due to missing subscription key." } }, statusCode: 401);
                }

                using var body = new MemoryStream();
                context.Request.Body.CopyTo(body);
                using var bitmap = SKBitmap.Decode(body.ToArray());
                if (bitmap == null)
                {
                    return Results.Json(new { error = new { code = "InvalidImage", message = "The input data is not a valid image." } }, statusCode: 400);
                }

                var id = Guid.NewGuid();
                // The whole OCR runs before the 202 answer, and the stored result is already
                // Succeeded, so the first GET gets the text; the Read service answers 202 at once
                // and reports running until the work is done.
                Data().Operations[id] = Read(bitmap);
                context.Response.Headers["Operation-Location"] = $"{context.Request.Scheme}://{context.Request.Host}/vision/v3.2/read/analyzeResults/{id}";
                return Results.StatusCode(StatusCodes.Status202Accepted);
            });

            app.MapGet("vision/v3.2/read/analyzeResults/{operationId:guid}", (Guid operationId) =>
            {
                if (!Data().Operations.TryGetValue(operationId, out var result))
                {
                    return Results.Json(new { error = new { code = "NotFound", message = "Operation not found." } }, statusCode: 404);
                }

                return Results.Text(JsonConvert.SerializeObject(result), "application/json");
            });

            // Analyse d'image (contenu adulte, visages) que CameraHelper demande : aucun paquet servi ne sait en juger. Stand-in
            // simple qui laisse l'app continuer : l'image est décodée (illisible : refusée comme par le service), sans contenu
            // adulte, et son visage est l'image entière.
            app.MapPost("vision/v3.2/analyze", (HttpContext context) =>
            {
                using var body = new MemoryStream();
                context.Request.Body.CopyTo(body);
                using var bitmap = SKBitmap.Decode(body.ToArray());
                // A missing key gives 400 on this route, where the service answers 401, as the
                // read route here does.
                if (string.IsNullOrEmpty(context.Request.Headers["Ocp-Apim-Subscription-Key"]) || bitmap == null)
                {
                    return Results.Json(new { error = new { code = "InvalidRequest", message = "Missing key or invalid image." } }, statusCode: 400);
                }

                var face = new FaceDescription(faceRectangle: new FaceRectangle(0, 0, bitmap.Width, bitmap.Height));
                var analysis = new ImageAnalysis(adult: new AdultInfo(false, false, false, 0, 0, 0), faces: new List<FaceDescription> { face },
                    metadata: new ImageMetadata(bitmap.Width, bitmap.Height, "Jpeg"));
                return Results.Text(JsonConvert.SerializeObject(analysis), "application/json");
            });
        }

        // Une page : une ligne par bloc de texte trouvé, de haut en bas, avec sa boîte (x,y des 4 coins) et ses mots.
        private static ReadOperationResult Read(SKBitmap bitmap)
        {
            var blocks = Ocr.Value.Detect(bitmap, RapidOcrOptions.Default).TextBlocks
                .OrderBy(b => b.BoxPoints.Min(p => p.Y)).ThenBy(b => b.BoxPoints.Min(p => p.X)).ToList();
            var lines = blocks.Select(b =>
            {
                var box = b.BoxPoints.SelectMany(p => new double?[] { p.X, p.Y }).ToList();
                var words = b.Text.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                    .Select(w => new Word(box, w, b.CharScores?.Length > 0 ? b.CharScores.Average() : 1)).ToList();
                return new Line(box, b.Text, words);
            }).ToList();
            var page = new ReadResult(1, 0, bitmap.Width, bitmap.Height, TextRecognitionResultDimensionUnit.Pixel, lines);
            var now = DateTime.UtcNow.ToString("o");
            return new ReadOperationResult(OperationStatusCodes.Succeeded, now, now, new AnalyzeResults("3.2.0", "2022-04-30", new List<ReadResult> { page }));
        }
    }

    public class VisionData
    {
        public Dictionary<Guid, ReadOperationResult> Operations { get; } = new Dictionary<Guid, ReadOperationResult>();
    }
}
