using UnityEngine;

public class MasterConstFloatNum : ScriptableObject
{

    [System.Serializable]
    public class Detail
    {
        public int       ID;
        public float       num;
    }

    public Detail[] Details;

}//end class
