/*
 * One row of the upgrade table imported from Data/PlayerUpGradeData. LoadData copies its fields
 * into a PlayerUpGradeUnit and maps the 1-based type onto the enum.
 */
using System.Xml.Serialization;
using UnityEngine;
using XmlBridge;
public class PlayerUpGradeData
{
    [SchemaAttribute(SchemaAccess.External)]
    public int type;
    [SchemaAttribute(SchemaAccess.External)]
    public int level;
    [SchemaAttribute(SchemaAccess.External)]
    public int diamond;
    [SchemaAttribute(SchemaAccess.External)]
    public string describe;
    [SchemaAttribute(SchemaAccess.External)]
    public float add;
    [SchemaAttribute(SchemaAccess.External)]
    public int partlevel;
}
