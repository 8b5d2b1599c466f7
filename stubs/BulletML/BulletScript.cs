// Stand-in for Pixelnest.BulletML's BulletScript: a fired bullet moving along its direction at its speed.
using UnityEngine;

namespace Pixelnest.BulletML
{
    public class BulletScript : MonoBehaviour
    {
        // Set by the BulletSourceScript that fires the bullet: a unit vector, and world units per second.
        public Vector2 direction;
        public float speed;

        private void Update()
        {
            transform.position += (Vector3)(direction * (speed * Time.deltaTime));
        }

        public void RemoveBullet()
        {
            Destroy(gameObject);
        }
    }
}
