/*
 * Reports Started immediately on StartUp, so the startup sequence counts it ready.
 */
using UnityEngine;

public class PurchanseManager : MonoBehaviour, IGameInterface
{
    public ManagerStatus Status { get; private set; }

    public void StartUp()
    {
        Status = ManagerStatus.Started;
    }

    public void UpdateData()
    {

    }
}
