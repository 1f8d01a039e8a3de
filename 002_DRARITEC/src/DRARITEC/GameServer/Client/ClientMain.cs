/*
 * Unity singleton component that holds the server address set in the inspector. The first instance
 * survives scene loads, and later instances destroy their own GameObject.
 */
using DRARITEC.GameNetwork;
using UnityEngine;

namespace DRARITEC.GameServer.Client
{
    public class ClientMain : MonoBehaviour
    {
        [SerializeField]
        private string _ipAdress;
        [SerializeField]
        private int _port;

        private static ClientMain _instance;



        public static ClientMain Instance
        {
            get { return _instance; }
        }

        public void Awake()
        {
            if (_instance != null)
            {
                Debug.LogError("Client already created");
                Destroy(this.gameObject);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        public INetworkTask Call(Message requestMessage)
        {
            // NetworkTask runs its coroutines on Instance, so this component must exist in the
            // scene before any call is made.
            return new NetworkTask(_ipAdress, _port, requestMessage).Start();
        }
    }
}
