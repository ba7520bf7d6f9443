/*
 * Serializes the static description of every cached composite object: its id, plus its sub-objects
 * sorted into motors, springs, hinges, lights, prismatic joints and everything else, with axis and
 * limit data for the jointed kinds. Each composite is written in full, sub-objects first and then
 * its table, before the next one starts. All composite offsets are then gathered into one
 * top-level vector. The composite list is read from the scene root on every call, so the message
 * reflects the scene at send time.
 */
using System.Collections.Generic;
using System.Linq;
using FlatBuffers;
using FBOutput;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendStaticCompositeObjects : SendSingleDataCommand<SendStaticCompositeObjects>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            CachedCompositeObject[] cachedCompositeObjects = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(c => c is CachedCompositeObject).Select(c => (CachedCompositeObject)c).ToArray();
            
            // The offsets collected here form the objects vector once every composite is written.
            var output = new Offset<StaticCompositeObject>[cachedCompositeObjects.Length];

            for (int j = 0; j < cachedCompositeObjects.Length; j++)
            {
                // The lists are rebuilt for each composite, so each composite's vectors hold only
                // its own sub-objects.
                List<CachedHinge> hinges = new List<CachedHinge>();
                List<CachedSpring> springs = new List<CachedSpring>();
                List<CachedMotor> motors = new List<CachedMotor>();
                List<CachedLight> lights = new List<CachedLight>();
                List<CachedConfigureableJoint> prismaticJoints = new List<CachedConfigureableJoint>();
                List<CachedSubObject> nonHinges = new List<CachedSubObject>();

                // The first matching test wins, so a sub-object that matches several types goes
                // only into the earliest list; motors and springs are tested before hinges, lights
                // and prismatic joints.
                for (int i = 0; i < cachedCompositeObjects[j].subObjects.Count; i++)
                {
                    if (cachedCompositeObjects[j].subObjects[i] is CachedMotor motor)
                    {
                        motors.Add(motor);
                    }
                    else if (cachedCompositeObjects[j].subObjects[i] is CachedSpring spring)
                    {
                        springs.Add(spring);
                    }
                    else if (cachedCompositeObjects[j].subObjects[i] is CachedHinge hinge)
                    {
                        hinges.Add(hinge);
                    }
                    else if (cachedCompositeObjects[j].subObjects[i] is CachedLight light)
                    {
                        lights.Add(light);
                    }
                    else if (cachedCompositeObjects[j].subObjects[i] is CachedConfigureableJoint prismaticJoint)
                    {
                        prismaticJoints.Add(prismaticJoint);
                    }
                    else
                    {
                        // Anything not matched above is sent in the non-machines vector with only
                        // its id.
                        nonHinges.Add(cachedCompositeObjects[j].subObjects[i]);
                    }
                }

                // Each sub-object table must be finished before the vector that lists it is
                // created.
                Offset<StaticSubObject>[] nonHingesOutput = new Offset<StaticSubObject>[nonHinges.Count];
                for (int i = 0; i < nonHinges.Count; i++)
                {
                    nonHingesOutput[i] = StaticSubObject.CreateStaticSubObject(fbb, nonHinges[i].id);
                }

                // Lights carry only their id and share the plain sub-object table.
                Offset<StaticSubObject>[] lightsOutput = new Offset<StaticSubObject>[lights.Count];
                for (int i = 0; i < lights.Count; i++)
                {
                    lightsOutput[i] = StaticSubObject.CreateStaticSubObject(fbb, lights[i].id);
                }

                Offset<StaticHinge>[] hingesOutput = new Offset<StaticHinge>[hinges.Count];
                for (int i = 0; i < hinges.Count; i++)
                {
                    // Vector3 here is the FlatBuffers struct. Structs are written inline, so the
                    // axis is created just before the table starts and added first; any other
                    // field added before it would make the builder reject the struct.
                    var axis = Vector3.CreateVector3(fbb, hinges[i].hinge.axis.x, hinges[i].hinge.axis.y, hinges[i].hinge.axis.z);
                    StaticHinge.StartStaticHinge(fbb);
                    StaticHinge.AddAxis(fbb, axis);
                    StaticHinge.AddId(fbb, hinges[i].id);
                    StaticHinge.AddHasLimits(fbb, hinges[i].hinge.useLimits);
                    // Limits are written whether or not useLimits is set; HasLimits tells the
                    // reader whether they apply.
                    StaticHinge.AddMinLimit(fbb, hinges[i].hinge.limits.min);
                    StaticHinge.AddMaxLimit(fbb, hinges[i].hinge.limits.max);
                    hingesOutput[i] = StaticHinge.EndStaticHinge(fbb);
                }

                Offset<StaticSpring>[] springsOutput = new Offset<StaticSpring>[springs.Count];
                for (int i = 0; i < springs.Count; i++)
                {
                    // Springs read the same hinge fields and use the same layout as hinges.
                    var axis = Vector3.CreateVector3(fbb, springs[i].hinge.axis.x, springs[i].hinge.axis.y, springs[i].hinge.axis.z);
                    StaticSpring.StartStaticSpring(fbb);
                    StaticSpring.AddAxis(fbb, axis);
                    StaticSpring.AddId(fbb, springs[i].id);
                    StaticSpring.AddHasLimits(fbb, springs[i].hinge.useLimits);
                    StaticSpring.AddMinLimit(fbb, springs[i].hinge.limits.min);
                    StaticSpring.AddMaxLimit(fbb, springs[i].hinge.limits.max);
                    springsOutput[i] = StaticSpring.EndStaticSpring(fbb);
                }

                Offset<StaticMotor>[] motorsOutput = new Offset<StaticMotor>[motors.Count];
                for (int i = 0; i < motors.Count; i++)
                {
                    // Motors likewise: the same fields in their own table type.
                    var axis = Vector3.CreateVector3(fbb, motors[i].hinge.axis.x, motors[i].hinge.axis.y, motors[i].hinge.axis.z);
                    StaticMotor.StartStaticMotor(fbb);
                    StaticMotor.AddAxis(fbb, axis);
                    StaticMotor.AddId(fbb, motors[i].id);
                    StaticMotor.AddHasLimits(fbb, motors[i].hinge.useLimits);
                    StaticMotor.AddMinLimit(fbb, motors[i].hinge.limits.min);
                    StaticMotor.AddMaxLimit(fbb, motors[i].hinge.limits.max);
                    motorsOutput[i] = StaticMotor.EndStaticMotor(fbb);
                }

                Offset<StaticPrismaticJoint>[] prismaticJointsOutput = new Offset<StaticPrismaticJoint>[prismaticJoints.Count];
                for (int i = 0; i < prismaticJoints.Count; i++)
                {
                    // Prismatic joints send the joint axis and a single linear limit instead of a
                    // min and max pair.
                    var axis = Vector3.CreateVector3(fbb, prismaticJoints[i].joint.axis.x, prismaticJoints[i].joint.axis.y, prismaticJoints[i].joint.axis.z);
                    StaticPrismaticJoint.StartStaticPrismaticJoint(fbb);
                    StaticPrismaticJoint.AddAxis(fbb, axis);
                    StaticPrismaticJoint.AddId(fbb, prismaticJoints[i].id);
                    StaticPrismaticJoint.AddLimit(fbb, prismaticJoints[i].joint.linearLimit.limit);
                    prismaticJointsOutput[i] = StaticPrismaticJoint.EndStaticPrismaticJoint(fbb);
                }

                // The arguments are evaluated before the composite table starts, so all six child
                // vectors exist first, as FlatBuffers forbids building one object inside another.
                // Empty lists produce empty vectors.
                output[j] = StaticCompositeObject.CreateStaticCompositeObject(fbb, cachedCompositeObjects[j].id, StaticCompositeObject.CreateNonMachinesVector(fbb, nonHingesOutput), StaticCompositeObject.CreateLightsVector(fbb, lightsOutput), StaticCompositeObject.CreateHingesVector(fbb, hingesOutput), StaticCompositeObject.CreateSpringsVector(fbb, springsOutput), StaticCompositeObject.CreateMotorsVector(fbb, motorsOutput), StaticCompositeObject.CreatePrismaticJointsVector(fbb, prismaticJointsOutput));
            }
            // With no composite objects, the message carries an empty objects vector.
            var data = StaticCompositeObjects.CreateStaticCompositeObjects(fbb, StaticCompositeObjects.CreateObjectsVector(fbb, output));
            StaticCompositeObjects.FinishStaticCompositeObjectsBuffer(fbb, data);
        }
    }
}
