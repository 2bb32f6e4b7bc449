/*
 * Turns text into embedding vectors through a Gemini embedding generator, built once from the
 * supplied key and the configured embedding model. Token counts come from a separate local
 * tokenizer.
 */
using ValteTor.Core;
using Microsoft.Extensions.AI;
using Mscc.GenerativeAI; using Mscc.GenerativeAI.Microsoft;
using Embedding = ValteTor.Core.Embedding;
namespace ValteTor.Service.Google;
public class GoogleEmbeddingServiceConnector : IEmbeddingServiceConnector
{
private string Model { get; } private readonly GeminiEmbeddingGenerator _client; public string APIKey { get; }
public GoogleEmbeddingServiceConnector(string apiKey) { Model = GoogleConfigProvider.ProvideEmbeddingModel(); APIKey = apiKey; _client = new GeminiEmbeddingGenerator(apiKey, Model); }
/// <summary>
/// Sends a one-item batch asking for 768 dimensions and returns the vector of its only result.
/// </summary>
public async Task<Embedding> RunAsync(string text, CancellationToken cancellationToken = default) { var options = new EmbeddingGenerationOptions { Dimensions = 768 }; var embedding = await _client.GenerateAsync(new List<string> { text }, options, cancellationToken); var response = embedding[0].Vector; return new Embedding(response.ToArray()); }
public int CountTokens(string text) { return Gpt3Tokenizer.Encode(text).Count; } }
