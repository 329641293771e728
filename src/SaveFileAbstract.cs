using System;

[System.Serializable]
public abstract class SaveFileAbstract
{
  [NonSerialized]
  private SaveFileMeta _meta;

  // implement on inheriting classes
  protected SaveFileAbstract() {}
  
  public SaveFileMeta meta {
    get { return this._meta; }
    set { this._meta = value; }
  }

  public string name {
    get { return this.meta.name; }
  }
  
  /*
   * DateAdded, the On*save methods seem to be temporarily useless currently
   * will just leave them as is
   **/
  public DateTime DateAdded()
  {
    return this.meta.GetDateCreated();
  }

  public DateTime DateUpdated()
  {
    return this.meta.GetDateModified();
  }

  public virtual void OnFileSave()
  {

  }

  public virtual void OnFileLoad()
  {

  }
}
