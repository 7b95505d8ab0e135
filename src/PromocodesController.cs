using System;

namespace Game.Controllers
{
    /// <summary>
    /// Gets promo codes from the promo server and keeps each one in the progress with the planet
    /// it was given for.
    /// </summary>
    public class PromocodesController : MonoSingleton<PromocodesController>
    {
        /// <summary>
        /// The last code received; null before the first answer or when the server had none.
        /// </summary>
        public string CurrentPromocode { get; private set; }

        protected override void Init()
        {
            base.Init();
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// A code is stored for the current planet and saved; a null answer stores nothing. The
        /// callback gets the answer either way.
        /// </summary>
        public void RequestPromocode(Action<string> callback)
        {
            MongoDBController.Instance.RequestPromocode(code =>
            {
                CurrentPromocode = code;

                if (code != null)
                {
                    UserDataController.Instance.Progress.Promocodes.Add(new ProgressData.Promocode
                    {
                        Code = code,
                        PlanetNumber = LevelController.Instance.CurrPlanetNum
                    });
                    UserDataController.Instance.SaveAll();
                }

                callback?.Invoke(code);
            });
        }
    }
}
