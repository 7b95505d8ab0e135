/*
 * Hands out promocodes from a MongoDB collection as a persistent singleton. A request finds one
 * document whose used field is false, sets that field to true, reads code from the updated
 * document, and passes it to the callback, or null when no unused document is left.
 */
using System;
using MongoDB.Bson;
using MongoDB.Driver;
using UnityEngine;

public class MongoDBController : MonoSingleton<MongoDBController>
{
    public string ConnectionString = "mongodb://<user>:<password>@203.0.113.10:27017";
    public string DatabaseName = "dragon";
    public string PromocodesCollectionName = "promocodes";

    protected override void Init()
    {
        base.Init();
        
        DontDestroyOnLoad(this);
    }

    public void RequestPromocode(Action<string> callback)
    {
        _RequestPromocode(callback);
    }

    private void _RequestPromocode(Action<string> callback)
    {
        MongoClient client = new MongoClient(ConnectionString);
        MongoServer server = client.GetServer();
        MongoDatabase db = server.GetDatabase(DatabaseName);
        MongoCollection collection = db.GetCollection<BsonDocument>(PromocodesCollectionName);
        
        // Find and update run as a single server operation, so one request marks and returns the
        // same document.
        var fam = collection.FindAndModify(new FindAndModifyArgs
        {
            Upsert = false,
            Query = new QueryDocument("used", false),
            Update = Builders.Update.Set("used", true),
            VersionReturned = FindAndModifyDocumentVersion.Modified,
        });
        
        Debug.Log($"Request promocode result: {fam.Ok}");

        string result = null;
        
        if (fam.ModifiedDocument != null)
        {
            BsonDocument document = fam.ModifiedDocument;
            result = document["code"].AsString;
        }

        callback?.Invoke(result);

        Debug.Log("Promocode received: " + result);
    }
}
