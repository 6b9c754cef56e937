using UnityEngine;

//汎用定数

public class MasterConstNum : ScriptableObject
{

    [System.Serializable]
    public class Detail
    {
        public int       ID;
        public int       num;
    }

    public Detail[] Details;


}//end class
