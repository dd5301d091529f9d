/*
 * Int service codes; the values 4 to 8 are unassigned.
 */
namespace DivinaMProtocol {
  public enum ServiceType {
    None_Service = 0,
    IOS_Service = 1,
    Android_Service = 2,
    Galnevia_Service = 3,
    Unknow_Service = 9,
  }  
}
