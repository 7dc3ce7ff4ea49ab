/*
 * Data holders for a list of splash entries, each with a picture, a time and a clickable value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
  public class Splash
  {
    public string pic { get; set; }

    public int time { get; set; }

    public int clickable { get; set; }
  }

  public class SplashesList
  {
    public List<Splash> splashes { get; set; }
  }
}
