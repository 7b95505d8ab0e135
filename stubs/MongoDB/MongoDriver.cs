// Stand-in for the legacy MongoDB C# driver (MongoDB.Driver) over the real MongoDB.Bson documents: an in-memory store keyed by server address, database and collection; no connection is ever made.
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace MongoDB.Driver
{
    public class MongoClient
    {
        readonly string address;
        public MongoClient(string connectionString) { address = MongoServer.AddressOf(connectionString); }
        public MongoServer GetServer() => new MongoServer(address);
    }

    public class MongoServer
    {
        // (address, database, collection) -> documents
        static readonly Dictionary<(string, string, string), List<BsonDocument>> store = new Dictionary<(string, string, string), List<BsonDocument>>();
        static MongoServer() { UnityEngine.Host.WorldReset += store.Clear; }

        readonly string address;
        internal MongoServer(string address) { this.address = address; }
        public MongoDatabase GetDatabase(string name) => new MongoDatabase(address, name);

        // "mongodb://user:pass@host:port/db?options" -> "host:port"
        internal static string AddressOf(string connectionString)
        {
            var s = connectionString ?? "";
            int scheme = s.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0) s = s.Substring(scheme + 3);
            int at = s.LastIndexOf('@');
            if (at >= 0) s = s.Substring(at + 1);
            int end = s.IndexOfAny(new[] { '/', '?' });
            if (end >= 0) s = s.Substring(0, end);
            return s.ToLowerInvariant();
        }

        internal static List<BsonDocument> Documents(string address, string database, string collection)
        {
            var key = (address, database, collection);
            if (!store.TryGetValue(key, out var docs)) store[key] = docs = new List<BsonDocument>();
            return docs;
        }

        // Host side (the test host, not the driver): puts documents on the stand-in server, as the game's server would hold them.
        public static void Seed(string connectionString, string database, string collection, IEnumerable<BsonDocument> docs)
            => Documents(AddressOf(connectionString), database, collection).AddRange(docs);
    }

    public class MongoDatabase
    {
        readonly string address, name;
        internal MongoDatabase(string address, string name) { this.address = address; this.name = name; }
        public MongoCollection<T> GetCollection<T>(string collectionName) => new MongoCollection<T>(MongoServer.Documents(address, name, collectionName));
    }

    public enum FindAndModifyDocumentVersion { Original, Modified }

    public class FindAndModifyArgs
    {
        public BsonDocument Query;
        public UpdateBuilder Update;
        public bool Upsert;
        public FindAndModifyDocumentVersion VersionReturned;
    }

    public class FindAndModifyResult
    {
        public bool Ok { get; internal set; }
        public BsonDocument ModifiedDocument { get; internal set; }
    }

    // A query: every field must equal the given value.
    public class QueryDocument : BsonDocument
    {
        public QueryDocument(string name, BsonValue value) : base(name, value) { }
    }

    public class UpdateBuilder
    {
        internal readonly List<(string name, BsonValue value)> sets = new List<(string, BsonValue)>();
        public UpdateBuilder Set(string name, BsonValue value) { sets.Add((name, value)); return this; }
        internal void ApplyTo(BsonDocument doc) { foreach (var (n, v) in sets) doc[n] = v; }
    }

    public static class Builders
    {
        public static class Update
        {
            public static UpdateBuilder Set(string name, BsonValue value) => new UpdateBuilder().Set(name, value);
        }
    }

    public abstract class MongoCollection
    {
        internal readonly List<BsonDocument> docs;
        internal MongoCollection(List<BsonDocument> docs) { this.docs = docs; }

        // Finds the first document matching the query, applies the update, returns the original or modified copy (null when none matched).
        public FindAndModifyResult FindAndModify(FindAndModifyArgs args)
        {
            var query = args.Query ?? new BsonDocument();
            var doc = docs.FirstOrDefault(d => query.All(e => d.Contains(e.Name) && d[e.Name].Equals(e.Value)));
            if (doc == null && args.Upsert)
            {
                doc = new BsonDocument(query.Select(e => new BsonElement(e.Name, e.Value)));
                docs.Add(doc);
            }
            if (doc == null) return new FindAndModifyResult { Ok = true };
            var original = (BsonDocument)doc.DeepClone();
            args.Update?.ApplyTo(doc);
            var returned = args.VersionReturned == FindAndModifyDocumentVersion.Modified ? (BsonDocument)doc.DeepClone() : original;
            return new FindAndModifyResult { Ok = true, ModifiedDocument = returned };
        }
    }

    public class MongoCollection<TDefaultDocument> : MongoCollection
    {
        internal MongoCollection(List<BsonDocument> docs) : base(docs) { }
    }
}
