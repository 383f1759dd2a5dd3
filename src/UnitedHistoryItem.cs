/*
 * Plain holder, with no JSON attributes, for one history record: id, names, sum, an optional
 * bonus, date, status, direction, method and requisites.
 */
using System;

/// <summary>
/// В будущем используется для объединения истории пополнения и вывода
/// </summary>
public class UnitedHistoryItem
{
    public string Id;
    public string SysName;
    public string Name;
    public double Sum;
    public double? Bonus;
    public long Date;
    public string Status;
    public string Direction;
    public string Method;
    public string Requisites;

    public UnitedHistoryItem()
    {
    }

    public override string ToString()
    {
        // A null Bonus is printed as 0.
        return String.Format("Id: {0}, SysName: {1}, Name: {2}, Sum: {3}, Bonus: {4}, Date: {5}, Status: {6}, Direction: {7}, Method: {8}, Requisites: {9}", Id, SysName, Name, Sum, Bonus.HasValue ? Bonus.Value : 0, Date, Status, Direction, Method, Requisites);
    }
}
