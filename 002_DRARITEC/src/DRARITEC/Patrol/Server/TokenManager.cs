/*
 * Exchanges saved game state with the server through a token. Request saves locally, uploads the
 * game state and, on success, fetches a token to display. Send takes a typed token, downloads the
 * matching state and loads it. Both share one token window, whose button is reconfigured on every
 * press.
 */
using System;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.UI.Loader;
using DRARITEC.Patrol.Warning;
using UniRx;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Server
{
    public class TokenManager : SceneObject
    {
        [SerializeField]
        private UIButton _request;

        [SerializeField]
        private UIButton _send;

        [SerializeField]
        private UIInput _tokenText;

        [SerializeField]
        private GameObject _tokenWindow;
        
        [SerializeField]
        private UIButton _tokenWindowButton;

        [Dependency]
        public SharedState SharedState { get; set; }

        [Dependency]
        public ISaveController SaveController { get; set; }

        [Dependency]
        public AllertHelper AllertHelper { get; set; }

        [Dependency]
        public LoaderMediator LoaderMediator { get; set; }
        
        private void OnEnable()
        {
            // Both buttons are hidden when there is no stored user id or no network, and this is
            // re-evaluated each time the object is enabled.
            if (!SharedState.UserAuthorized || Application.internetReachability == NetworkReachability.NotReachable)
            {
                _request.gameObject.SetActive(false);
                _send.gameObject.SetActive(false);
            }
            else
            {
                _request.gameObject.SetActive(true);
                _send.gameObject.SetActive(true);
            }
        }

        private void Start()
        {
            _request.AddListener(() =>
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        AllertHelper.ShowSimpleAllert("Ошибка подключения к серверу.");
                        return;
                    }

                    // Clearing first stops listeners from piling up across presses. In request
                    // mode the window button only closes the window.
                    _tokenWindowButton.onClick.Clear();
                    _tokenWindowButton.AddListener(() => { _tokenWindow.SetActive(false); });

                    // The local save runs before the upload, and the loader stays up until the
                    // upload answers.
                    SaveController.SaveGame();
                    LoaderMediator.Show();
                    SharedState.SaveGameState().DoOnError(exception =>
                            {
                                AllertHelper.ShowSimpleAllert("Ошибка подключения к серверу.");
                                LoaderMediator.Hide();
                            })
                        .Subscribe(p =>
                        {
                            // A reply other than Succed just hides the loader, without an alert.
                            if (p != null && p.PackageType == Model.ServerModel.PackageType.Succed)
                            {
                                var p1 = new Model.ServerModel.Package
                                {
                                    PackageType = Model.ServerModel.PackageType.GetAuthToken,
                                    Data = new global::System.Collections.Generic.List<object>() { SharedState.UserId }
                                };
                                var async1 = new AsyncNetworkTask(p1).ExecuteAsyncTask();
                                async1.Subscribe((tokenP) =>
                                {
                                    _tokenWindow.SetActive(true);
                                    // The token arrives as Data[0] and is shown in the input
                                    // field.
                                    _tokenText.value = tokenP.Data[0].ToString();
                                });
                            }
                            // This runs before the token request answers, so the loader does not
                            // cover that second call.
                            LoaderMediator.Hide();
                        });
                });
            _send.AddListener(() =>
            {
                // Empties the field before the window opens for input.
                _tokenText.value = string.Empty;

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    AllertHelper.ShowSimpleAllert("Ошибка подключения к серверу.");
                    return;
                }
                _tokenWindow.SetActive(true);

                _tokenWindowButton.onClick.Clear();
                _tokenWindowButton.AddListener(() => { _tokenWindow.SetActive(false); });
                // Listeners run in order: the window closes first, then the typed token is sent.
                _tokenWindowButton.AddListener(() =>
                {
                    LoaderMediator.Show();

                    var p = new Model.ServerModel.Package
                    {
                        PackageType = Model.ServerModel.PackageType.SendToken,
                        Data = new global::System.Collections.Generic.List<object>() { _tokenText.value }
                    };
                    new AsyncNetworkTask(p).ExecuteAsyncTask()
                        .DoOnError(exception =>
                        {
                            // A failed download closes the window and keeps the current local
                            // state.
                            _tokenWindow.SetActive(false);
                            AllertHelper.ShowSimpleAllert("Ошибка загрузки сохранения.");
                            LoaderMediator.Hide();
                        })
                        .Subscribe(p1 =>
                        {
                            LoaderMediator.Hide();
                            // Replaces the local state with the downloaded one, after which the
                            // application quits.
                            SharedState.UpdateGameState(p1);
                        });
                });
            });
        }
    }
}
