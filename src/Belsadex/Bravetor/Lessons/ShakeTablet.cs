/*
 * Shows an effect object loaded from an asset bundle. When it finishes, it sends a named message
 * to a listener object and destroys itself. Instances are meant to come from
 * createShakeTabletEffect, which sets the listener and the callback name that finish relies on.
 */
using UnityEngine;


using Belsadex.Bravetor.Model;
using Belsadex.Bravetor.Core;

namespace Belsadex.Bravetor.Lessons 
{
    public class ShakeTablet : MonoBehaviour
    {
        public GameObject controller;
        private SpriteRenderer _spriteRender;
        private GameObject _listener;
        private string _callbackMessage;

        void Awake()
        {
            _spriteRender = GetComponentInChildren<SpriteRenderer>();
        }

        // Use this for initialization
        void Start () 
        {

        }

        void Update()
        {
            StartCoroutine(Common.functionWithDelay(new SimpleFunction(clickShakeTablet), 2.5f));
        }
        private void clickShakeTablet()
        {
            finish();
        }

        /// <summary>
        /// SendMessage invokes the method named _callbackMessage on the listener's components
        /// before this effect's object is destroyed.
        /// </summary>
        private void finish()
        {
            _listener.SendMessage(_callbackMessage);
            Destroy(gameObject);
        }

        private void setSprite(string image) 
        {
            _spriteRender.sprite = ResourcesMgr.instance.LoadFromResources<Sprite>(image);
        }

        public static ShakeTablet createShakeTabletEffect(ElementsGroup group, GameObject listener, string callback, Transform camera = null)
        {
            GameObject go = ResourcesMgr.instance.LoadFromBundle<GameObject>("ShakeTabletEffet", Bundle.Type.other);
            go = Instantiate<GameObject>(go);
            ShakeTablet result = go.GetComponent<ShakeTablet>();
            result._callbackMessage = callback;
            result._listener = listener;
            // When a camera is passed, the effect is moved to the camera's x and y, 2 units
            // further along z.
            if (camera) {
                Vector3 position = camera.transform.position;
                position.z += 2;
                go.transform.position = position;
            }
		    return result;
        }
    }
}
