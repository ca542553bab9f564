/*
 * Contract for stage parts that need only a startup call.
 */
using UnityEngine;

interface IStageUpdator
{
    void StartUp();
}
