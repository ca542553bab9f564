/*
 * Contract for managers exposing lifecycle status, a startup call and a data refresh.
 */
using UnityEngine;

interface IGameInterface
{
    ManagerStatus Status { get; }

    void StartUp();
    void UpdateData();
}
