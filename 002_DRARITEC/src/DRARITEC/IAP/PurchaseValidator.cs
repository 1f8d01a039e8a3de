/*
 * Checks purchases against a remote validation server, using WWW requests run as coroutines on the
 * IAPManager instance. Ping asks the server whether validation is available and waits at most five
 * seconds. ValidatePurchase pulls the purchase token out of the product receipt, posts it to a URL
 * built from the app and product ids, and passes the server's verdict to the callback. Both report
 * only through their callbacks, which get false for timeouts, network errors and unparseable
 * replies.
 */
using System;
using System.Collections;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.IAP
{
    internal class PurchaseValidator
    {
        private const string RootUrl = "https://api.purchases.example";
        private const string PingUrl = RootUrl + "/api/ping";
        /// <summary>
        /// {0} takes the validation app id and {1} the store-specific product id.
        /// </summary>
        private const string ValidationUrlTemplate = RootUrl + "/api/apps/{0}/products/{1}/transactions/validate";
        private const float DEFAULT_TIMEOUT_SECONDS = 5.0f;

        private string _validationAppId;

        public PurchaseValidator(string validationAppId)
        {
            _validationAppId = validationAppId;
        }

        /// <summary>
        /// Проверяет доступность всех сервисов, необходимых для проверки транзакций.
        /// </summary>
        /// <param name="callback"> Колбэк, вызывается после завершения валидации. </param>
        public void Ping(Action<bool> callback)
        {
            ((MonoBehaviour)IAPManager.Instance).StartCoroutine(PerformPing(callback));
        }

        /// <summary>
        /// Проверяет правильность транзакции по квитанции.
        /// </summary>
        /// <param name="callback"> Колбэк, вызывается после завершения валидации. </param>
        public void ValidatePurchase(ProductWrapper wrapper, Action<bool> callback)
        {
            ((MonoBehaviour)IAPManager.Instance).StartCoroutine(PerformValidation(wrapper, callback));
        }

        /// <summary>
        /// Проверяет доступность всех сервисов, необходимых для проверки транзакций.
        /// </summary>
        /// <param name="callback"> Колбэк, вызывается после завершения валидации. </param>
        private IEnumerator PerformPing(Action<bool> callback)
        {
            Debug.Log("Pinging...");
            var timeout = DEFAULT_TIMEOUT_SECONDS;
            var www = new WWW(PingUrl);
            // Time.deltaTime is subtracted each frame, so the five seconds are measured in scaled
            // game time; at 60 frames per second the loop runs about 300 frames.
            while (!www.isDone && timeout > 0f)
            {
                timeout -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // A request still running after the timeout is reported as failed and is not read.
            if (!www.isDone)
            {
                Debug.LogError("Ping failed: timeout!");
                callback(false);
                yield break;
            }
            if (www.error == null)
            {
                try
                {
                    var response = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(www.text);
                    // The reply must be JSON with a boolean "success". A missing key or another
                    // type throws, and the catch below turns that into failure.
                    var success = (bool)response["success"];
                    if (success)
                    {
                        Debug.Log("Ping succeeded");
                        callback(true);
                        yield break;
                    }
                    Debug.LogWarning("Ping failed: " + www.text);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Can't parse " + www.text + ": " + ex);
                }
            }
            else
            {
                Debug.LogError("Ping failed: " + www.error);
            }
            // Reached after a network error, a false "success" or a parse failure.
            callback(false);
        }

        private IEnumerator PerformValidation(ProductWrapper wrapper, Action<bool> callback)
        {
            var product = wrapper.Product;
            Debug.Log("[IAP] Validating purchase: " + product.definition.id);
            string purchaseToken;
            try
            {
                // A receipt without the expected nested fields fails here, before any network
                // call.
                purchaseToken = GetPurchaseToken(product.receipt);
            }
            catch (Exception ex)
            {
                Debug.LogError("Can't extract purchase token from receipt: \"" + product.receipt + "\". Exception: " + ex);
                callback(false);
                yield break;
            }
            var www = CreateWww(product.definition.storeSpecificId, purchaseToken);
            // There is no timeout here; the coroutine waits as long as the request takes.
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("Error when validating purchase: " + www.error);
                callback(false);
                yield break;
            }
            var response = www.text;
            try
            {
                ParseResponse(wrapper, response, callback);
            }
            catch (Exception ex)
            {
                Debug.LogError("Can't parse response: " + ex);
                callback(false);
            }
        }

        private void ParseResponse(ProductWrapper wrapper, string response, Action<bool> callback)
        {
            Debug.Log("[IAP] Response: " + response + " for " + wrapper.Id);
            var data = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(response);
            var success = (bool)data["success"];
            // "success" is required, while a missing "valid" counts as false.
            var valid = data.ContainsKey("valid") && (bool)data["valid"];
            if (success && valid)
            {
                Debug.Log("[IAP] Purchase valid: " + wrapper.Id);
                callback(true);
            }
            else
            {
                // Success true with valid false means the server rejected the transaction; success
                // false means it could not check it. Both read "error_msg", and if that key is
                // missing the lookup throws before the callback, so PerformValidation reports
                // false instead.
                if (success && !valid)
                {
                    Debug.LogError("[IAP] Transaction is not valid: " + data["error_msg"]);
                }
                else if (!success)
                {
                    Debug.LogError("[IAP] Server can't validate transaction: " + data["error_msg"]);
                }
                callback(false);
            }
        }

        private WWW CreateWww(string storeSpecificId, string purchaseToken)
        {
            var url = string.Format(ValidationUrlTemplate, _validationAppId, storeSpecificId);
            // The token arrives already JSON-encoded with its quotes, so it is inserted as is, and
            // the doubled braces are literal braces for string.Format. Example: token abc gives
            // {"purchase_token":"abc"}.
            var postData = string.Format("{{\"purchase_token\":{0}}}", purchaseToken);
            var headers = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Content-Type", "application/json" },
                { "Content-Length", postData.Length.ToString() }
            };
            var encoder = new UTF8Encoding();
            return new WWW(url, encoder.GetBytes(postData), headers);
        }

        private string GetPurchaseToken(string json)
        {
            var data = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(json);
            // The receipt's "Payload", and the "json" inside it, are JSON documents stored as
            // strings, so each one is parsed again.
            var payload = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(data["Payload"].ToString());
            var payloadJson = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(payload["json"].ToString());
            // The token is serialized rather than returned raw, so CreateWww can insert it
            // directly as a JSON value.
            return JsonConvert.SerializeObject(payloadJson["purchaseToken"]);
        }
    }
}
