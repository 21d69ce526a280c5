/*
 * Singleton, set in Awake, holding pools of task definitions and dealing random ones out. GetTask
 * draws shortCount short tasks, links each to its location's Task component and activates that
 * location. It removes each drawn entry from the shared pool, so one call never returns
 * duplicates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour
{
   public static TaskManager instance;
   public List<Task> shortTask;
   public Task[] longTasks;
   public Task[] commonTask;


   private void Awake()
   {
      instance = this;
   }
   [Serializable]
   public class Task
   {
      public int id;
      public GameObject taskPlace;
      public string taskDescription;
      public GameObject textplace;
      public bool isDone;
   }

   public enum taskType
   {
      ShortTask = 1,
      CommonTask = 2,
      LongTask = 3
   }

   public List<Task>  GetTask(int shortCount  ,int comCount, int longCount )
   {
      List<Task> playerTask = new List<Task>();
      for (int i = 0; i < shortCount; i++)
      {
         // The int overload of Random.Range excludes its max, so rand lies in [0, Count); if
         // shortCount exceeds the pool, Count reaches 0 and indexing throws.
         int rand = UnityEngine.Random.Range(0, shortTask.Count);
         playerTask.Add(shortTask[rand]);
         // playerTask[i] is the entry just added, since each pass adds one; global:: selects the
         // top-level Task component rather than the nested TaskManager.Task.
         shortTask[rand].taskPlace.GetComponent<global::Task>().task = playerTask[i];
         shortTask[rand].taskPlace.SetActive(true);
         shortTask.Remove(shortTask[rand]);
         
      }

      
      return playerTask;
    }
}
