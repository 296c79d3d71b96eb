create table dept(deptname varchar(50), hid int);
create table doctor(did varchar(50) primary key, hid int);
create table dleave(dname varchar(50), did varchar(50) references doctor(did), deptname varchar(50), onleavefrom datetime, onleaveto datetime, avail varchar(10), hid int);
create table administrator(hid int, avail varchar(10));
create table m_department(deptname varchar(50), dept_fcode varchar(50), unitflag int);
create table med_pat_facilitydetails(fcode varchar(50), shortname varchar(50));
create table m_doctor(name varchar(50), doctorname as (name), doctorid varchar(50), deptname varchar(50), onleavefrom datetime, onleaveto datetime, avail varchar(10), unitflag int);
