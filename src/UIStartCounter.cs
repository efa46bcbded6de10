/*
 * A ScriptableObject asset holding a gold timer period, VIP ship ids and a start counter.
 * SetCounter adds one to the instance counter and ResetCounter sets it to zero. Both copy the
 * result into a static field, so it can be read without the asset.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIStartCounter : ScriptableObject
{
  [Header("Timers")]
  public int GoldTimerPeriod;
  public static int startCounter;
  public int _startCounter;
  public int[] VipShips;
  
  public void SetTimerGold()
  {

  }
  
  public void SetCounter(int i)
  {
    _startCounter++;
    startCounter = _startCounter;
  }

  public void ResetCounter()
  {
    _startCounter = 0;
    startCounter = _startCounter;
  }


  void Awake()
  {

  }
  void OnDisable()
  {

  }
  void OnEnable()
  {
  }


  void OnDestroy()
  {
    
  }



}
