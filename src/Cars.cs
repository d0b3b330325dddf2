/*
 * Each frame the object moves along world +z at speed. setDie disables mySwitchLine, raises and
 * tips the child, and schedules goDis 1.5 s later, which resets the child and deactivates the
 * object. OnEnable and OnDisable undo that state so the object can be reactivated.
 */
using UnityEngine;

    public class Cars : MonoBehaviour
    {
   
        public Transform myChildTransform;
        public int myYRotaion;
        public SwitchLine mySwitchLine;
        public CarLine carLine = CarLine.Mid;
        public float speed = 1f;
        void OnDisable()
        {
            transform.rotation = Quaternion.Euler(Vector3.zero);
            // If the object is deactivated before goDis fires, this cancels goDis, so the pending
            // call cannot hide the object after it is reactivated.
            CancelInvoke("goDis");
        }
        void OnEnable()
        {
            myChildTransform.localPosition = new Vector3(0, 0, 0);
            myChildTransform.rotation = Quaternion.Euler(0, myYRotaion, 0);
            if (mySwitchLine != null)
            {
                mySwitchLine.enabled = true;
            }
        }

        void Update()
        {
        transform.position += Vector3.forward * speed * Time.deltaTime;
        }

        int myRandom;
        public void setDie()
        {
            if (mySwitchLine != null)
            {
                mySwitchLine.enabled = false;
            }
     
        // Integer Random.Range excludes its upper bound, so myRandom is 0, 1 or 2 and exactly one
        // of the three tilts applies.
        myRandom = Random.Range(0, 3);
            myChildTransform.localPosition = new Vector3(0, 23, 0);
            if (myRandom == 0)
            {
                myChildTransform.rotation = Quaternion.Euler(180, myYRotaion, 0);
            }
            if (myRandom == 1)
            {
                myChildTransform.rotation = Quaternion.Euler(90, myYRotaion, 0);
            }
            if (myRandom == 2)
            {
                myChildTransform.rotation = Quaternion.Euler(-90, myYRotaion, 0);
            }
            Invoke("goDis", 1.5f);
        }
        public void goDis()
        {
            myChildTransform.localPosition = new Vector3(0, 0, 0);
            myChildTransform.rotation = Quaternion.Euler(0, myYRotaion, 0);
            gameObject.SetActive(false);
        }
}
